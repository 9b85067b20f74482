/*
 * Times out a dropped box: StartTimer sets its lifetime, glows the parent cell half a second
 * later, and Update drains a radial progress bar on scaled time until the box removes itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameEvents
{
	public class DestroyBoxSlider : MonoBehaviour
	{
		[SerializeField]
		private Image progressbar;

		private float timer;

		private bool isGoldenWeapons;

		public void StartTimer()
		{
			// Boxes showing the golden box sprite get a fixed 60 s; all others use the shared
			// DestroyBoxTimer.
			isGoldenWeapons = GetComponent<Image>().sprite == WeaponBox.Golden.GoldenBoxManager.Instance.GoldenBoxSprite;

			if (isGoldenWeapons)
			{
				timer = 60;
			}
			else
			{
				timer = GameEvents.Instance.DestroyBoxTimer;
			}

			Invoke(nameof(GlowCell), 0.5f);
		}

		private void GlowCell()
		{
			GetComponentInParent<Cell>().GetComponent<Image>().sprite = Map.Instance.GlowingCellSprite;
		}

		private void Update()
		{
			if (timer > 0)
			{
				timer -= Time.deltaTime;

				if (isGoldenWeapons)
				{
					// Fill is remaining over total, for example 30 s left of 60 gives 0.5.
					progressbar.fillAmount = timer / 60.0f;
				}
				else
				{
					progressbar.fillAmount = timer / GameEvents.Instance.DestroyBoxTimer;
				}

				// Checked after subtracting so removal happens in the same frame the timer crosses
				// zero.
				if (timer <= 0)
				{
					DestroyBox();
				}
			}
		}

		private void DestroyBox()
		{
			GetComponent<GameEventObject>().RemoveObject();
		}

		private void MakeCellEmpty()
		{
			transform.parent.GetComponent<Cell>().IsEmpty = true;
		}
	}
}
