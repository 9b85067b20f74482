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
                // The weapons' output of one 2 s tick, every bonus applied, halved to a rate per second.
                GameManager.Instance.AddCoins(WelcomeBack.Instance.WeaponProduceCPS() / 2 * hoursToSkip * 60 * 60);
                AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Tickets_Used_FastForwardTime);
                SoundManager.Instance.PlaySound(Sounds.CoinProduce);
            }
            else
            {
                SoundManager.Instance.PlaySound(Sounds.NotEnough);
            }
        }
    }
}
