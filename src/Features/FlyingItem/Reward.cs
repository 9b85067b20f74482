using UnityEngine;

namespace Features.FlyingItem
{
    /// <summary>
    /// Tapping the flying item offers a rewarded video; the reward is the coins the weapons on the
    /// map produce in rewardSeconds.
    /// </summary>
    public class Reward : MonoBehaviour
    {
        [SerializeField] private int rewardSeconds = 300;

        public void OnClick_Item()
        {
            SoundManager.Instance.PlaySound(Sounds.ButtonClick);
            // The item leaves the screen at once, so the flight timer counts down to the next one.
            gameObject.SetActive(false);
            AdsManager.Instance.ShowRewardedVideo(VideoType.FlyingItem);
        }

        public void OnVideoWatched()
        {
            // The weapons' output of one 2 s tick, every bonus applied, halved to a rate per second.
            GameManager.Instance.AddCoins(WelcomeBack.Instance.WeaponProduceCPS() / 2 * rewardSeconds);
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_FlyingItem);
            SoundManager.Instance.PlaySound(Sounds.CoinProduce);
        }
    }
}
