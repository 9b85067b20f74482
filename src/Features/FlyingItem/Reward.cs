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
            GameManager.Instance.AddCoins(GetCoinsPerSecond() * rewardSeconds);
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_FlyingItem);
            SoundManager.Instance.PlaySound(Sounds.CoinProduce);
        }

        /// <summary>
        /// Each weapon's last output is one 2 s tick with every bonus applied, so half of it is the
        /// rate per second, as in WelcomeBack.
        /// </summary>
        private double GetCoinsPerSecond()
        {
            double sum = 0;
            Minion[] minions = FindObjectsOfType<Minion>();
            for (int i = 0; i < minions.Length; i++)
            {
                sum += minions[i].GetProduceCoinsValue();
            }
            return sum / 2;
        }
    }
}
