/*
 * Tapping a falling gem adds one gem to the player's total and destroys the gem at once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GemsRain
{
    public class FallingGem : MonoBehaviour
    {
        public void OnClick_Collect()
        {
            GameManager.Instance.AddGems(1);
            Destroy(gameObject);
        }
    }
}
