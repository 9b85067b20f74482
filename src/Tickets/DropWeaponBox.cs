using UnityEngine;

namespace Tickets
{
    /// <summary>
    /// Quick weapon: spends tickets on a weapons delivery, the same one a weapon box gives.
    /// </summary>
    public class DropWeaponBox : MonoBehaviour
    {
        public int TicketsCost = 1;

        [SerializeField] private Tickets tickets;

        public void OnClick_Activate()
        {
            if (tickets.GetTicketsCount() >= TicketsCost)
            {
                tickets.DecreaseTicketsCount(TicketsCost);
                GameEvents.WeaponBox.WeaponBoxManager.Instance.ShowEffect();
                AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Tickets_Used_WeaponsBox);
                SoundManager.Instance.PlaySound(Sounds.BoxOpen);
            }
            else
            {
                SoundManager.Instance.PlaySound(Sounds.NotEnough);
            }
        }
    }
}
