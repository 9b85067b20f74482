using UnityEngine;

namespace Tickets
{
    /// <summary>
    /// Spends tickets to skip time: pays at once the coins the weapons on the map would produce
    /// in hoursToSkip hours.
    /// </summary>
    public class FastForwardTime : MonoBehaviour
    {
        public int TicketsCost = 5;

        [SerializeField] private Tickets tickets;
        [SerializeField] private int hoursToSkip = 2;

        public void OnClick_Activate()
        {
            if (tickets.GetTicketsCount() >= TicketsCost)
            {
                tickets.DecreaseTicketsCount(TicketsCost);
                GameManager.Instance.AddCoins(GetCoinsPerSecond() * hoursToSkip * 60 * 60);
                AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Tickets_Used_FastForwardTime);
                SoundManager.Instance.PlaySound(Sounds.CoinProduce);
            }
            else
            {
                SoundManager.Instance.PlaySound(Sounds.NotEnough);
            }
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
