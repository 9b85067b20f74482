using UnityEngine;

namespace Tickets
{
    /// <summary>
    /// Spends tickets to drop weapons faster for a while: one extra crate every dropInterval
    /// seconds on top of the usual drops. The music pitch is raised meanwhile, but, unlike the
    /// other speed-ups, Time.timeScale is left alone.
    /// </summary>
    public class FasterWeaponDrop : MonoBehaviour
    {
        public int TicketsCost = 1;

        [SerializeField] private Tickets tickets;
        [SerializeField] private Pinata.Pinata pinata;
        [SerializeField] private float duration = 60f;
        [SerializeField] private float dropInterval = 1f;

        private bool isActivated;

        /// <summary>
        /// Nothing is spent while the effect is still running.
        /// </summary>
        public void OnClick_Activate()
        {
            if (!isActivated && tickets.GetTicketsCount() >= TicketsCost)
            {
                tickets.DecreaseTicketsCount(TicketsCost);
                StartEffect();
                AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Tickets_Used_FastWeaponDrop);
            }
            else
            {
                SoundManager.Instance.PlaySound(Sounds.NotEnough);
            }
        }

        private void StartEffect()
        {
            isActivated = true;
            InvokeRepeating("DropCrate", dropInterval, dropInterval);
            Invoke("StopEffect", duration);
            GameObject.Find("Music").GetComponent<AudioSource>().pitch = 1.5f;
        }

        private void DropCrate()
        {
            // SpawnCrate skips the drop while the board is full and picks the tier itself.
            CratesManager.Instance.SpawnCrate(0);
        }

        /// <summary>
        /// The pitch goes back to 1 only when no disco bomb, pinata or round frenzy still needs
        /// it, as in DiscoBombManager and Pinata.
        /// </summary>
        private void StopEffect()
        {
            CancelInvoke("DropCrate");
            isActivated = false;

            if (!DiscoBombManager.Instance.EffectEnabled && !pinata.IsActivated() && RoundBooster.RoundBoosterHandler.Instance == null)
            {
                GameObject.Find("Music").GetComponent<AudioSource>().pitch = 1f;
            }
            else if (!DiscoBombManager.Instance.EffectEnabled && !pinata.IsActivated() && RoundBooster.RoundBoosterHandler.Instance != null && !RoundBooster.RoundBoosterHandler.Instance.FrenzyActivated)
            {
                GameObject.Find("Music").GetComponent<AudioSource>().pitch = 1f;
            }
        }

        public bool IsActivated()
        {
            return isActivated;
        }
    }
}
