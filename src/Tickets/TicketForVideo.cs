using UnityEngine;

namespace Tickets
{
    /// <summary>
    /// Gives free tickets for a rewarded video.
    /// </summary>
    public class TicketForVideo : MonoBehaviour
    {
        [SerializeField] private Tickets tickets;
        [SerializeField] private int ticketsForVideo = 1;

        public void OnClick_Watch()
        {
            SoundManager.Instance.PlaySound(Sounds.ButtonClick);
            // This only requests the video. AdsManager pays out through OnVideoWatched.
            AdsManager.Instance.ShowRewardedVideo(VideoType.Ticket);
        }

        public void OnVideoWatched()
        {
            tickets.AddTickets(ticketsForVideo);
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_FreeTicket);
        }
    }
}
