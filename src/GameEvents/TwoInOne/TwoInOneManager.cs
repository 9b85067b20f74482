/*
 * Grants the 2-in-1 reward. OnVideoWatched shows the reward effect, and closing that effect starts
 * a coroutine. Once a free cell exists, the coroutine adds 2 tickets and restarts
 * TwoInOneBoxSpawner. If no cell is free, it checks again every second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameEvents.TwoInOne
{
    public class TwoInOneManager : MonoBehaviour
    {
        public static TwoInOneManager Instance;
        [SerializeField]
        private Tickets.Tickets tickets;

        public System.Action onVideoEffectClose;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            // Subscribed in Start. OnVideoWatched passes the delegate as it is at call time, so a
            // call made before Start passes no handler.
            onVideoEffectClose += OnVideoEffectClosed;
        }

        [ContextMenu("On Video Watched")]
        public void OnVideoWatched()
        {
            VideoWatchedEffect.Instance.ShowEffect("YOU GOT 2 TICKETS!", null, onVideoEffectClose);
        }

        public void OnVideoEffectClosed()
        {
            StartCoroutine(GiveTicketsCoroutine(1f));
        }

        private IEnumerator GiveTicketsCoroutine(float delay)
        {
            yield return new WaitForSeconds(delay);
            // The tickets wait for a free cell, which is checked once per second with no upper
            // limit.
            if (Map.Instance.IsFreeCellAvailable())
            {
                tickets.AddTickets(2);
                GetComponent<TwoInOneBoxSpawner>().StartTimer();
            }
            else
            {
                StartCoroutine(GiveTicketsCoroutine(1f));
            }
        }
    }
}
