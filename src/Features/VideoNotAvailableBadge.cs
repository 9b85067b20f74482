using UnityEngine;

namespace Features
{
    /// <summary>
    /// The "video not available" badge shared by the panels with a video button: a tap on a video
    /// button shows it while no video is loaded, and closing or paying out such a panel hides it.
    /// </summary>
    public class VideoNotAvailableBadge : MonoBehaviour
    {
        [SerializeField] private GameObject badge;

        public void OnClick_AnyVideoButton()
        {
            badge.SetActive(!AdsManager.Instance.IsVideoAvailable());
        }

        public void CloseAnyPanelWithVideoButton()
        {
            badge.SetActive(false);
        }
    }
}
