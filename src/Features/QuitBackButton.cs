/*
 * Opens the panel with its "Open" animation when Escape is pressed while the panel is hidden, and
 * quits the application on request.
 */
using UnityEngine;

namespace Features
{
	public class QuitBackButton : MonoBehaviour
	{
		[SerializeField]
		private GameObject panel;

		[SerializeField]
		private Animator panelAnimator;

		private void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape) && !panel.activeSelf)
			{
				panel.SetActive(true);
				panelAnimator.SetTrigger("Open");
			}
		}

		public void OnClick_Quit()
		{
			Application.Quit();
		}
	}
}
