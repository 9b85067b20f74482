using UnityEngine;

namespace Features.FlyingItem
{
    /// <summary>
    /// Sends the flying item across the screen every timer seconds, simple version only. The
    /// countdown waits while the item is still in flight.
    /// </summary>
    public class Timer : MonoBehaviour
    {
        [SerializeField] private Move item;

        private float timer = 40f;
        private float currTimer;
        private bool started;

        private void Start()
        {
            // MinionsManager starts the timer when tier 2 is reached. Returning players who are past
            // it get it from here, at the time BoxesSpawner checks the same.
            Invoke("Init", 3f);
        }

        private void Init()
        {
            if (Configuration.SimpleVersion.Instance.Enabled && MinionsManager.Instance.LastUnlockedMinion >= 2)
            {
                StartTimer();
            }
        }

        private void Update()
        {
            if (started && !item.gameObject.activeSelf)
            {
                currTimer += Time.deltaTime;
                if (currTimer >= timer)
                {
                    currTimer = 0;
                    item.StartFlight();
                }
            }
        }

        public void StartTimer()
        {
            started = true;
        }

        public void SetTimer(float seconds)
        {
            timer = seconds;
        }
    }
}
