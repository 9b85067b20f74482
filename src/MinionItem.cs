/*
 * One shop row for a buyable minion. Shop calls Unlock with a 1-based index and a base price.
 * OnClick_Buy then charges the current price, spawns a crate for that index and raises the price.
 * CheckBuyButtonTransparancy dims the row when coins fall short. The row's price is the shop's
 * base price multiplied by 1.15 once for each count in HowManyBought.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MinionItem : MonoBehaviour
{
    /// <summary>
    /// 1-based minion index assigned by Unlock. Shop.Prices is read at Index - 1.
    /// </summary>
    public int Index;
    public bool Locked = true;

    public Image MinionImage;
    public Text MinionNameText;
    public Text PriceText;
    public GameObject BuyBtnGO;
    public GameObject LockedBtnGO;
    public GameObject WatchBtnGO;
    public Animator Animator;

    /// <summary>
    /// Starts at 1, so even the first purchase costs the base price × 1.15.
    /// </summary>
    public int HowManyBought = 1;
    public Text ProduceCoinsText;

    private double _price;

    public void Unlock(int index, string minionName, Sprite minionSpr, double price)
    {
        Index = index;
        LockedBtnGO.SetActive(false);
        BuyBtnGO.SetActive(true);
        MinionNameText.text = minionName;
        UpdatePrice(price);
        PriceText.text = Utilities.NiceCurrencyFormat(_price);
        MinionImage.sprite = minionSpr;
    }

    public void OnClick_Buy()
    {
        // Coins are checked only when a map cell is free. If a cell is free but coins fall short,
        // the click does nothing.
        if (Map.Instance.IsFreeCellAvailable())
        {
            if (GameManager.Instance.TotalCoins >= _price)
            {
                GameManager.Instance.AddCoins(-_price);
                CratesManager.Instance.SpawnCrate(Index);

                if (TutorialManager.Instance.currentStep == TutorialStep.UseYourCoins)
                {
                    TutorialManager.Instance.OnMinionBuy();
                }

                WatchToGetMinionFromShop.Instance.CheckIfFreeCellAvailable();
                SoundManager.Instance.PlaySound(Sounds.OnMinionBuy);
                HowManyBought++;

                // Recomputes from the base price using the incremented count. A base of 100 with
                // HowManyBought now 2 gives 100 × 1.15 × 1.15 ≈ 132.25.
                UpdatePrice(Shop.Instance.Prices[Index-1]);
                
                Animator.SetTrigger("Start");

                Achievements.Instance.Increase(AchievementsEnum.TinySpender);
            }
        }
        else
        {
            // This branch runs when no cell is free. Outside the UseYourCoins tutorial step it
            // plays the NotEnough sound; during that step it still advances the tutorial.
            if (TutorialManager.Instance.currentStep != TutorialStep.UseYourCoins)
            {
                SoundManager.Instance.PlaySound(Sounds.NotEnough);
            }
            else
            {
                TutorialManager.Instance.OnMinionBuy();
            }

        }
    }

    private void UpdatePrice(double price)
    {
        _price = price;
        // Compounds once per count. With HowManyBought 1, a base of 100 becomes 115.
        for (int i = 0; i < HowManyBought; i++)
        {
            _price *= 1.15f;
        }

        PriceText.text = Utilities.NiceCurrencyFormat(_price);
    }

    public void DisplayWatchGO()
    {
        // An item that Unlock never set keeps its serialized Index, 0 by default, and shows no
        // watch button.
        if (Index > 0)
        {
            WatchBtnGO.SetActive(true);
        }
    }

    public void HideWatchGO()
    {
        WatchBtnGO.SetActive(false);
    }

    public void OnClick_WatchVideo()
    {
        WatchToGetMinionFromShop.Instance.WatchVideoForMinion(Index);
    }

    public void CheckBuyButtonTransparancy(double totalCoins)
    {
        // A zero price means UpdatePrice has not run yet, so the price is first derived from the
        // shop's base price.
        if (_price == 0)
        {
             UpdatePrice(Shop.Instance.Prices[Index-1]);
        }

        if (_price > totalCoins)
        {
            // A duration of 0 sets the alpha immediately: 0.5 when the price exceeds totalCoins,
            // otherwise 1.
            Animator.GetComponent<Image>().DOFade(0.5f, 0f);
        }

        else
        {
            Animator.GetComponent<Image>().DOFade(1f, 0f);
        }
    }

    private void OnEnable()
    {
        // Skips the start animation while the image still shows the sprite named "box - unknown".
        if (MinionImage.sprite.name != "box - unknown")
        {
            MinionImage.GetComponent<Animator>().SetTrigger("Start");
        }
    }
}
