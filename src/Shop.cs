/*
 * Singleton shop that lists minions for sale. Start runs SetupAllItems, which unlocks as many
 * MinionItem rows as LastUnlockedMinion allows. Each row gets its name, sprite and base price from
 * parallel lists by 1-based index. Prices holds base prices, and each MinionItem scales them by
 * its own purchase count. Buy-button dimming, scroll locking and delayed closing are driven from
 * outside through the public methods.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Shop : SingletonBehaviour<Shop>
{
    public GameObject MinionItemGO;
    public Transform ContentTransform;
    
    public GameObject ShopHUD;

    /// <summary>
    /// Base price per minion, read at index - 1. DecreaseAllPrices halves these values in place.
    /// </summary>
    public List<double> Prices;

    public List<MinionItem> MinionItemsLst;

    public ScrollRect ScrollRect;

    public GameObject FullIndicator;
    public GameObject Exclamation;
    
    void Start () 
    {
        Init();
    }

    public void OnClick_Shop()
    {
        ShopHUD.SetActive(true);

        HideExclamation();
        SoundManager.Instance.PlaySound(Sounds.OpenPanel);
    }

    public void OnClick_Back()
    {
        // The sound plays at once; the HUD stays active for another 0.5 s of scaled time.
        Invoke("DeactivateShopWithDelay", 0.5f);
        SoundManager.Instance.PlaySound(Sounds.ClosePanel);
    }

    private void DeactivateShopWithDelay()
    {
        ShopHUD.SetActive(false);
    }

    void Init()
    {
        SetupAllItems();
    }

    void SetupAllItems()
	{
        for (int i = 0; i < MinionItemsLst.Count; i++)
	    {
	        // Rows beyond the first appear only past minion 4. Row i gets index i + 1 for every i
	        // below LastUnlockedMinion - 5, and the last row is set after the loop.
	        if (MinionsManager.Instance.LastUnlockedMinion > 4)
	        {
	            if (i < MinionsManager.Instance.LastUnlockedMinion - 5)
	            {
	                if (i == 0)
	                {
	                    SetupItem(MinionItemsLst[i], 1);
	                }
	                else
	                {
	                    SetupItem(MinionItemsLst[i], i + 1);
	                }
	            }
	        }
	        else
	        {
	            // Up to minion 4, only the first row is unlocked, with index 1.
	            if (i == 0)
	            {
                    SetupItem(MinionItemsLst[i], 1);
	            }
	        }
	    }
	   
	    if (MinionsManager.Instance.LastUnlockedMinion > 4)
	    {
            // Example: LastUnlockedMinion 7 sets rows 0 and 1 in the loop with indices 1 and 2,
            // then row 2 here with index 3.
            SetupItem(MinionItemsLst[MinionsManager.Instance.LastUnlockedMinion - 5], MinionsManager.Instance.LastUnlockedMinion - 4);
	    }
	}

    private void SetupItem(MinionItem item, int index)
    {
        // index is 1-based, so the name, sprite and Prices lists each need at least index entries.
        item.Unlock(index, MinionsManager.Instance.Names[index - 1], MinionsManager.Instance.Sprites[index - 1], Prices[index - 1]);
    }

    public void UnlockItem(int index)
    {

    }

    public void CheckBuyButtonsTransparancy(double totalCoins)
    {
        for (int i = 0; i < MinionItemsLst.Count; i++)
        {
            // Each item refreshes its own fade from its scaled price.
            MinionItemsLst[i].CheckBuyButtonTransparancy(totalCoins);
        }
    }

    public void OnClick_EnableScrollRectWithDelay()
    {
        Invoke("EnableScrollRectWithDelay", 0.5f);
    }

    public void OnClick_DisableScrollRect()
    {
        ScrollRect.enabled = false;
    }

    private void EnableScrollRectWithDelay()
    {
        ScrollRect.enabled = true;
    }

    public void DecreaseAllPrices()
    {
        for (int i = 0; i < Prices.Count; i++)
        {
            // A price of 200 becomes 100. SetupAllItems then re-unlocks the rows, so each
            // recomputes its price with its current purchase count.
            Prices[i] = Prices[i] /2;
        }

        SetupAllItems();
    }

    void Update()
    {
    }

    public void ShowExclamation()
    {
    }

	private void HideExclamation()
	{
	}

    public bool IsEnoughCoinsToBuyAnyMinion()
    {
        for (int i = 0; i < Prices.Count; i++)
        {
            // Compares base Prices with a strict greater-than, not the items' scaled prices.
            // Returns true as soon as any entry is below TotalCoins.
            if (GameManager.Instance.TotalCoins > Prices[i])
            {
                return true;
            }
        }
        return false;

    }
}
