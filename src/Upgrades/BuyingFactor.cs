using UnityEngine;
using UnityEngine.UI;

namespace Upgrades
{
    /// <summary>
    /// The x1/MAX toggle of the upgrades panel. With MAX a purchase keeps buying levels while the
    /// player can pay.
    /// </summary>
    public class BuyingFactor : MonoBehaviour
    {
        [SerializeField] private Text buyFactorText;

        private BuyFactor buyFactor = BuyFactor.x1;

        public BuyFactor GetBuyFactor()
        {
            return buyFactor;
        }

        public void SetBuyFactor(BuyFactor factor)
        {
            buyFactor = factor;
            buyFactorText.text = buyFactor == BuyFactor.Max ? "MAX" : "x1";
        }

        public void OnClick_ChangeBuyFactor()
        {
            SetBuyFactor(buyFactor == BuyFactor.x1 ? BuyFactor.Max : BuyFactor.x1);
            SoundManager.Instance.PlaySound(Sounds.ButtonClick);
        }
    }
}
