/*
 * Gives a piñata head dropped on a map cell a 20-second lifetime, shown by a draining progress
 * bar. When time runs out, the head shrinks away and frees its cell; when tapped, it hands off to
 * Pinata.OnClick_PinataHead, frees the cell and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Pinata
{
    public class PinataHeadBox : MonoBehaviour
    {
        [SerializeField] private Image progressbar = null;
        private float timer = 0;
        public void StartTimer()
        {
            timer = 20f;
        }

        private void Update()
        {
            // timer stays 0 until StartTimer runs, so Update does nothing before then.
            if(timer > 0)
            {
                timer -= Time.deltaTime;
                progressbar.fillAmount = timer / 20;
                if (timer <= 0)
                {
                    DestroyBox();
                }
            }
        }

        private void DestroyBox()
        {
            SoundManager.Instance.PlaySound(Sounds.BoxOpen);
            // The cell is freed at 0.4 s, just before the object is destroyed at 0.5 s.
            Invoke("MakeCellEmpty", 0.4f);
            GetComponent<Image>().raycastTarget = false;
            transform.DOScale(0, 0.5f);
            Destroy(gameObject, 0.5f);
        }

        private void MakeCellEmpty()
        {
            transform.parent.GetComponent<Cell>().IsEmpty = true;
        }

        public void OnClick_Unbox()
        {
            FindObjectOfType<Pinata>().OnClick_PinataHead();
            GetComponentInParent<Cell>().IsEmpty = true;
            Destroy(gameObject);
        }
    }
}
