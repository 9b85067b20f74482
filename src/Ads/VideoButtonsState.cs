/*
 * Switches a list of rewarded-video buttons between an active look and a grayed, disabled look as
 * video availability changes. OnVideoWatched grays out and disables every button. OnVideoLoaded
 * restores them once the ads manager reports a video, and otherwise polls itself once per second
 * until one is available.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ads
{
    [System.Serializable]
    public class VideoButton
    { 
        public Image Image;
        public Animator Animator;
        public Button Button;
        public GameObject Shine;
        public Sprite ColorfulSprite, GraySprite;
    }

    public class VideoButtonsState : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake to the latest instance, so other code can reach it without holding a
        /// reference.
        /// </summary>
        public static VideoButtonsState Instance;
        public List<VideoButton> Buttons;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
        }

        public void OnVideoWatched()
        {
            for (int i = 0; i < Buttons.Count; i++)
            {
                // Animator and Shine are optional and null-checked, but Image and Button are used
                // without a check for every entry.
                Buttons[i].Image.sprite = Buttons[i].GraySprite;
                if (Buttons[i].Animator != null)
                    Buttons[i].Animator.enabled = false;
                if (Buttons[i].Shine != null)
                    Buttons[i].Shine.SetActive(false);
                Buttons[i].Button.interactable = false;
            }
        }

        public void OnVideoLoaded()
        {
            if (AdsManager.Instance.IsVideoAvailable())
            {
                for (int i = 0; i < Buttons.Count; i++)
                {
                    Buttons[i].Image.sprite = Buttons[i].ColorfulSprite;
                    if (Buttons[i].Animator != null)
                        Buttons[i].Animator.enabled = true;
                    if (Buttons[i].Shine != null)
                        Buttons[i].Shine.SetActive(true);
                    Buttons[i].Button.interactable = true;
                }
            }
            else
            {
                // Schedules this same method by name after one second, so polling repeats with no
                // limit until a video becomes available.
                Invoke("OnVideoLoaded", 1f);
            }
        }
    }
}
