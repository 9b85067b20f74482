/*
 * Flashes the camera background in random colours from the colors array and hides the background
 * object meanwhile. StopEffect ends the flashing, sets the colour to white and shows the object
 * again. The camera is fetched only in StartEffect, so that must run before StopEffect or
 * ChangeColor.
 */
using UnityEngine;

namespace GameEvents.DiscoBomb {
    public class DiscoCameraEffect : MonoBehaviour
    {

        [SerializeField]
        private Color[] colors;

        [SerializeField]
        private GameObject background;

        private Camera camera;

        [ContextMenu("StartEffect")]
        public void StartEffect()
        {
            if(camera == null)
            {
                camera = GetComponent<Camera>();
            }
            background.SetActive(false);
            // Repeats every 0.2 seconds until StopEffect cancels it.
            InvokeRepeating("ChangeColor", 0.2f, 0.2f);
        }

        void ChangeColor()
        {
            // The integer Random.Range excludes its upper bound, so the index runs from 0 to
            // Length − 1.
            camera.backgroundColor = colors[Random.Range(0, colors.Length)];
        }

        public void StopEffect()
        {
            CancelInvoke("ChangeColor");
            camera.backgroundColor = Color.white;
            background.SetActive(true);
        }

        public Color[] GetColors()
        {
            return colors;
        }
    }
}
