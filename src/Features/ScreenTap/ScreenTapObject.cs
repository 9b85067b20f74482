using DG.Tweening;
using UnityEngine;

namespace Features.ScreenTap
{
	/// <summary>
	/// One pooled tap effect. ScreenTap shows it at the touch point and hides it 0.15 s later.
	/// </summary>
	public class ScreenTapObject : MonoBehaviour
	{
		public void PlayAnimation()
		{
			// Starts again from zero scale on every reuse, so a pooled effect never resumes
			// half-played.
			transform.localScale = Vector3.zero;
			transform.DOScale(Vector3.one, 0.15f);
		}
	}
}
