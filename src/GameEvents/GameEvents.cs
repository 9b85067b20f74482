/*
 * Singleton that shows the event-box panel and sends its buttons to the right reward. ShowPanel or
 * ShowVideoByTapOnBox stores the box's type in eventType, and every OnClick_ handler switches on
 * that stored type. Until one of those two runs, eventType holds the enum's default value.
 * WeaponBoxManager, TwoInOneManager and WeaponsBoxSpawner are fetched with GetComponent, so they
 * must sit on this same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameEvents
{
    public class GameEvents : MonoBehaviour
    {
        public static GameEvents Instance;
        public float DestroyBoxTimer = 0f;
        [SerializeField]
        private GameObject panel;
        [SerializeField]
        private Text title;
        [SerializeField]
        private Image icon;
        [SerializeField]
        private Text description;
        [SerializeField]
        private Text watchButtonText;
        [SerializeField]
        private Text destroyButtonText;
        [SerializeField]
        private GameObject videoPart;
        [SerializeField]
        private GameObject freePart;
        [SerializeField]
        private Tickets.Tickets tickets;

        /// <summary>
        /// The type of the last box shown or tapped. Nothing clears it, so a later click acts on
        /// that box until another call replaces it.
        /// </summary>
        private EventType eventType;

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Fills the panel from the GameEvent's texts and icon. When forVideo is true only the
        /// video part shows; when false only the free part shows.
        /// </summary>
        public void ShowPanel(GameEvent gameEvent, bool forVideo = true)
        {
            eventType = gameEvent.EventType;
            panel.SetActive(true);
            title.text = gameEvent.Title;
            icon.sprite = gameEvent.Icon;
            description.text = gameEvent.Description;
            watchButtonText.text = gameEvent.WatchButtonText;
            destroyButtonText.text = gameEvent.DestroyButtonText;
            SoundManager.Instance.PlaySound(Sounds.OpenGiftPanel);
            videoPart.SetActive(forVideo);
            freePart.SetActive(!forVideo);
            // This analytics event is sent for every type passed in.
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.OnOpenWeaponboxHUD);
        }

        /// <summary>
        /// Skips the panel: stores the type, then starts the matching rewarded video at once.
        /// </summary>
        public void ShowVideoByTapOnBox(GameEvent e)
        {
            eventType = e.EventType;
            OnClick_WatchVideo();
        }

        public void OnClick_WatchVideo()
        {
            // Maps box types to video types. TicketsBox uses the TwoInOne video. A type not listed
            // here starts no video.
            switch (eventType)
            {
                case EventType.WeaponBox:
                    AdsManager.Instance.ShowRewardedVideo(VideoType.WeaponBox);
                    break;
                case EventType.TicketsBox:
                    AdsManager.Instance.ShowRewardedVideo(VideoType.TwoInOne);
                    break;
                case EventType.MagnetBox:
                    AdsManager.Instance.ShowRewardedVideo(VideoType.MagnetBox);
                    break;
                case EventType.CoinsBox:
                    AdsManager.Instance.ShowRewardedVideo(VideoType.CoinsBox);
                    break;
                case EventType.LevelUpBox:
                    AdsManager.Instance.ShowRewardedVideo(VideoType.LevelUp);
                    break;
                case EventType.SpeedBoostBox:
                    AdsManager.Instance.ShowRewardedVideo(VideoType.SpeedBoostBox);
                    break;
                case EventType.BoogieBomb:
                    AdsManager.Instance.ShowRewardedVideo(VideoType.DiscoBomb);
                    break;
                default:
                    break;
            }
        }

        public void OnClick_GetForTickets()
        {
            // Needs at least 2 tickets. With fewer, nothing happens. Otherwise 2 tickets are taken
            // before the type is checked.
            if (tickets.GetTicketsCount() >= 2)
            {
                tickets.DecreaseTicketsCount(2);
                switch (eventType)
                {
                    // For a weapon box, the reward effect plays directly and the panel hides. No
                    // video is involved.
                    case EventType.WeaponBox:
                        GetComponent<WeaponBox.WeaponBoxManager>().ShowEffect();
                        AnalyticsManager.Instance.SendEvent(AnalyticsEvent.WeaponBox_SpendTickets);
                        SoundManager.Instance.PlaySound(Sounds.BoxOpen);
                        panel.SetActive(false);
                        break;
                    default:
                        break;
                }
            }
        }

        public void OnClick_GetForFree()
        {
            switch (eventType)
            {
                case EventType.WeaponBox:
                    // The true argument skips the video analytics and goes straight to the effect.
                    GetComponent<WeaponBox.WeaponBoxManager>().OnVideoWatched(true);
                    break;
                case EventType.TicketsBox:
                    GetComponent<TwoInOne.TwoInOneManager>().OnVideoWatched();
                    break;
                default:
                    break;
            }
        }

        public void OnClick_Close()
        {
            // A panel showing its video part just restarts the weapons box spawner. A panel
            // showing its free part still grants the weapons when closed.
            if (videoPart.activeSelf)
                GetComponent<WeaponBox.WeaponsBoxSpawner>().StartTimer();
            else
                GetComponent<WeaponBox.WeaponBoxManager>().OnVideoWatched(false);
        }
    }
}
