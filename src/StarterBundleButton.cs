/*
 * When the shop opens, shows the starter bundle button once LastUnlockedMinion is at least 4 and
 * fills its text with Purchaser's current starter coin amount; it never hides the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarterBundleButton : MonoBehaviour 
{

    [SerializeField]
    private GameObject starterBundleButton;

    [SerializeField]
    private Text coinsAmountText;


    public void OnShopOpen()
    {
        if(MinionsManager.Instance.LastUnlockedMinion >= 4)
        {
            starterBundleButton.SetActive(true);

            CalculateCoinsForStarterBundle();
        }
    }


    private void CalculateCoinsForStarterBundle()
    {
        coinsAmountText.text = "GET INSTANT " + Utilities.NiceFormat(Purchaser.Instance.StarterBundleCoins()) + " COINS!";
    }
}
