using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MinionsCollection
{
    /// <summary>
    /// Scrolls the collection to the rarity tier that holds a unit index. Each tier holds 101
    /// indices.
    /// </summary>
    public class AutoScroll : MonoBehaviour
    {
        [SerializeField]
        private RectTransform normalRT;

        [SerializeField]
        private RectTransform bronzeRT;

        [SerializeField]
        private RectTransform silverRT;

        [SerializeField]
        private RectTransform goldRT;

        [SerializeField]
        private RectTransform diamondRT;

        public int testIndex;

        /// <summary>
        /// Pressing the A key scrolls to testIndex.
        /// </summary>
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.A))
            {
                To(testIndex);
            }
        }

        public void To(int index)
        {
            // An index of 505 or above matches no tier and does nothing.
            if(index < 101) DOScroll(index, normalRT);
            else if(index >= 101 && index < 202) DOScroll(index - 101, bronzeRT);
            else if(index >= 202 && index < 303) DOScroll(index - 202, silverRT);
            else if(index >= 303 && index < 404) DOScroll(index - 303, goldRT);
            else if(index >= 404 && index < 505) DOScroll(index - 404, diamondRT);
        }

        /// <summary>
        /// Rows hold 3 units and are 175 units high. Indices up to 6 leave the list at the top.
        /// Example: index 10 counts rows for 6, 9 and 12, so rows is 3 and the target Y is 350.
        /// </summary>
        private void DOScroll(int index, RectTransform content)
        {
            //first row always visible - skip
            int rows = 0;
            for (int i = 6; i < 101; i += 3)
            {
                rows++;
                if (i >= index)
                {
                    break;
                }
            }

            content.DOAnchorPosY(175 * (rows - 1), 1f);
        }
    }
}
