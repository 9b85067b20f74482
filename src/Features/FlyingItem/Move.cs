using UnityEngine;

namespace Features.FlyingItem
{
    /// <summary>
    /// Flies the item from startPoint to endPoint, then hides it. The item stays inactive between
    /// flights.
    /// </summary>
    public class Move : MonoBehaviour
    {
        [SerializeField] private RectTransform startPoint;
        [SerializeField] private RectTransform endPoint;
        /// <summary>
        /// Seconds one flight takes at speed 1. A flight takes flightSeconds / speed, so the
        /// config's 0.5 gives 20 s.
        /// </summary>
        [SerializeField] private float flightSeconds = 10f;

        private float speed = 0.5f;
        private float progress;

        public void SetSpeed(float speed)
        {
            this.speed = speed;
        }

        public void StartFlight()
        {
            progress = 0;
            transform.position = startPoint.position;
            gameObject.SetActive(true);
        }

        private void Update()
        {
            progress += speed * Time.deltaTime / flightSeconds;
            if (progress >= 1f)
            {
                gameObject.SetActive(false);
                return;
            }

            transform.position = startPoint.position + (endPoint.position - startPoint.position) * progress;
        }
    }
}
