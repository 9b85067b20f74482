using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace DiscoRays
{
    /// <summary>
    /// The rays shown over the board while the disco bomb runs. The rays image turns by itself
    /// (CFX_AutoRotate); this fades it in and, at the end of the given time, out again.
    /// </summary>
    public class DiscoRaysEffect : MonoBehaviour
    {
        [SerializeField] private Image rays;
        [SerializeField] private float fadeTime = 0.5f;

        /// <summary>
        /// The duration is in scaled time, like DiscoBombManager's own timer, so the fade-out ends
        /// just as the manager calls StopEffect.
        /// </summary>
        public void StartEffect(float duration)
        {
            rays.gameObject.SetActive(true);
            rays.DOFade(0f, 0f);
            rays.DOFade(1f, fadeTime);
            Invoke("FadeOut", duration - fadeTime);
        }

        private void FadeOut()
        {
            rays.DOFade(0f, fadeTime);
        }

        public void StopEffect()
        {
            CancelInvoke("FadeOut");
            rays.gameObject.SetActive(false);
        }
    }
}
