using DG.Tweening;
using UnityEngine;

namespace Tickets
{
    /// <summary>
    /// While the magnet works, every mergeInterval seconds one weapon is pulled onto an equal one
    /// and the two merge, as if the player had dropped it there. Activations stack; the time left
    /// runs in unscaled time, like the round booster timers.
    /// </summary>
    public class MagnetMerge : MonoBehaviour
    {
        public int TicketsCost = 1;

        [SerializeField] private Tickets tickets;
        [SerializeField] private int secondsForTickets = 60;
        [SerializeField] private float mergeInterval = 1f;
        [SerializeField] private float pullDuration = 0.3f;

        private float timeLeft;
        private float mergeTimer;

        public bool IsActivated()
        {
            return timeLeft > 0;
        }

        public void StartEffect(int seconds)
        {
            timeLeft += seconds;
        }

        public void EndEffect()
        {
            timeLeft = 0;
        }

        /// <summary>
        /// The magnet box reward: 3 minutes, as its banner says.
        /// </summary>
        public void ActivateFromVideoWatching()
        {
            StartEffect(180);
        }

        public void OnClick_Activate()
        {
            if (tickets.GetTicketsCount() >= TicketsCost)
            {
                tickets.DecreaseTicketsCount(TicketsCost);
                StartEffect(secondsForTickets);
                AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Tickets_Used_Magnet);
            }
            else
            {
                SoundManager.Instance.PlaySound(Sounds.NotEnough);
            }
        }

        private void Update()
        {
            if (timeLeft > 0)
            {
                timeLeft -= Time.unscaledDeltaTime;
                // The pulls follow game speed, so they come faster under a speed-up.
                mergeTimer += Time.deltaTime;
                if (mergeTimer >= mergeInterval)
                {
                    mergeTimer = 0;
                    PullPair();
                }
            }
        }

        /// <summary>
        /// Looks for two weapons of one tier below the top tier that nobody is moving.
        /// </summary>
        private void PullPair()
        {
            var minions = MinionsManager.Instance.Minions;
            int topTier = MinionsManager.Instance.Sprites.Count - 1;

            for (int i = 0; i < minions.Count; i++)
            {
                if (!CanBePulled(minions[i]) || minions[i].Index >= topTier) continue;

                for (int j = i + 1; j < minions.Count; j++)
                {
                    if (CanBePulled(minions[j]) && minions[j].Index == minions[i].Index)
                    {
                        Pull(minions[i], minions[j]);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Destroyed weapons stay in the Minions list, and tutorial weapons cannot be dragged.
        /// </summary>
        private bool CanBePulled(Minion m)
        {
            return m != null && m.CanDrag && !m.IsDragging() && !m.DraggingByMagnet;
        }

        private void Pull(Minion from, Minion to)
        {
            from.DraggingByMagnet = true;
            Cell fromCell = from.GetCell();
            Vector3 startPosition = from.transform.position;
            fromCell.HideNumber(fromCell);

            from.transform.DOMove(to.transform.position, pullDuration).OnComplete(() =>
            {
                from.DraggingByMagnet = false;

                // The player may have moved, merged or picked up either weapon during the pull.
                if (to == null || from.GetCell() != fromCell || from.Index != to.Index || from.IsDragging() || to.IsDragging())
                {
                    if (from.GetCell() == fromCell && !from.IsDragging())
                    {
                        from.transform.position = startPosition;
                        fromCell.DisplayNumber(from.Index);
                    }
                    return;
                }

                Merge(from, fromCell, to);
            });
        }

        /// <summary>
        /// Same steps as a drop onto an equal weapon: the pulled one goes, and the one it was pulled
        /// to levels up in its own cell. OnMinionMerged must see the old tier.
        /// </summary>
        private void Merge(Minion from, Cell fromCell, Minion to)
        {
            fromCell.IsEmpty = true;
            Destroy(from.gameObject);

            MinionsManager.Instance.OnMinionMerged(to);
            to.LevelUp();
        }
    }
}
