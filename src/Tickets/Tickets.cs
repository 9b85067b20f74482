using UnityEngine;
using UnityEngine.UI;

namespace Tickets
{
    /// <summary>
    /// The ticket balance that the ticket features spend. It is kept in PlayerPrefs under
    /// "TicketsCount", so it survives restarts.
    /// </summary>
    public class Tickets : MonoBehaviour
    {
        [SerializeField] private Text ticketsText;
        /// <summary>
        /// Free tickets for every weapon reveal, rediscovered ones after a prestige included.
        /// </summary>
        [SerializeField] private int ticketsForNewMinion = 2;

        private int ticketsCount;

        private void Awake()
        {
            // A missing key reads as 0, so a new player starts with no tickets.
            ticketsCount = PlayerPrefs.GetInt("TicketsCount");
            DisplayTickets();
        }

        public void AddTickets(int n)
        {
            ticketsCount += n;
            SaveTickets();
        }

        /// <summary>
        /// No lower bound: callers check GetTicketsCount first.
        /// </summary>
        public void DecreaseTicketsCount(int n)
        {
            ticketsCount -= n;
            SaveTickets();
        }

        public int GetTicketsCount()
        {
            return ticketsCount;
        }

        public void OnMinionDiscovered()
        {
            AddTickets(ticketsForNewMinion);
        }

        private void SaveTickets()
        {
            PlayerPrefs.SetInt("TicketsCount", ticketsCount);
            DisplayTickets();
        }

        private void DisplayTickets()
        {
            ticketsText.text = ticketsCount.ToString();
        }
    }
}
