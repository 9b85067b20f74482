/*
 * Holds the scene references that a Rescin changes and overwrites them all in a single ApplyRescin
 * call. ApplyRescin copies the build settings fields and swaps sprites on the listed Images,
 * tutorial texts and minion previews. It also pushes the minion sprites and names into
 * MinionsManager, achievement wording into Achievements, and the shop box sprite into
 * CratesManager. It then toggles the clouds, fishes and title objects and sets the camera
 * background colour. Nothing is saved or restored, so each call fully replaces what the previous
 * one set.
 */
using UnityEngine;
using UnityEngine.UI;

public class RescinsManager : SingletonBehaviour<RescinsManager>
{
    [Header("Build Settings")]
    public string productName;
    public string bundleID;
    public string versionAndroid;
    public int bundleVersionCodeAndroid;
    public string versionIOS;
    public string bundleVersionCodeIOS;
    public Sprite icon;
    public string keyStoreFileName;
    public string keyStoreAliasName;

    [Space]
    [Header("Graphic")]
    public Image BackgroundImg;
    public Image BoostBtnImg;
    public Image BoostBtnShineImg;
    public Image TotalCoinsImg;
    public Image CoinsSecImg;
    public Image BoxImg;
    public Image CellImg;
    /// <summary>
    /// Each image gets the cell sprite, and its first child gets the selected-cell sprite. Every
    /// entry therefore needs a child with an Image.
    /// </summary>
    public Image[] CellsOnMapImgs;
    public Image MinionImg;
    public Image DoubleCoinsProductionImg;
    public Image MoreSpaceUnlockedImg;
    public Image CoinImg;
    public Image CoinsDoubleImg;
    public Image CoinsSmallImg;
    public Image FullIndicatorImg;
    public Image FullImg;
    public Image GamerBundleBoxIconImg;
    public Image MasterBundleBoxIconImg;
    public Image MinionFromShopImg;
    public Image TitleImg;
    public Image ChooseABoxCoinImg;
    public Image WelcomeBackCoinImg;

    [Space]
    [Header("Tutorial")]
    public Text WelcomeText;
    public Text TapToOpenBoxText;
    public Text IdenticalCanBeMergedText;
    public Text RepeatedlyTapToDropText;
    public Text OpenTheShopToPurchaseText;
    public Text UseCoinsToPurchaseDirectlyText;
    public Image Minion1;
    public Image Minion2;
    public Image Minion3;
    public Image Minion4;
    public Image Minion5;

    [Space]
    [Header("Scripts")]
    public MinionsManager MinionsManager;
    public Achievements Achievements;
    public CratesManager CratesManager;

    [Space]
    [Header("Miscellaneous")]
    public GameObject Clouds;
    public GameObject Fishes;
    public GameObject Title;
    public Share Share;
    public MinionAnimationType MinionAnimationType;
    public Camera camera;

    [Space]
    public RescinType RescinType;
    /// <summary>
    /// Stays true until ApplyRescin copies the Rescin's value.
    /// </summary>
    public bool DisplayShadowOnCells = true;

    public void ApplyRescin(Rescin rescin)
    {
        productName = rescin.productName;
        bundleID = rescin.bundleID;
        versionAndroid = rescin.versionAndroid;
        bundleVersionCodeAndroid = rescin.bundleVersionCodeAndroid;
        versionIOS = rescin.versionIOS;
        bundleVersionCodeIOS = rescin.bundleVersionCodeIOS;
        icon = rescin.icon;
        keyStoreFileName = rescin.keyStoreFileName;
        keyStoreAliasName = rescin.keyStoreAliasName;

        BackgroundImg.sprite = rescin.BackgroundSpr;
        BoostBtnImg.sprite = rescin.BoostBtnSpr;
        // The shine overlay uses the same sprite as the boost button itself.
        BoostBtnShineImg.sprite = rescin.BoostBtnSpr;
        TotalCoinsImg.sprite = rescin.TotalCoinsSpr;
        CoinsSecImg.sprite = rescin.CoinsSecSpr;
        BoxImg.sprite = rescin.BoxSpr;
        CellImg.sprite = rescin.CellSpr;

        foreach (Image img in CellsOnMapImgs)
        {
            img.sprite = rescin.CellSpr;
        }

        // This and the preview minions below read indexes 0 to 2, so rescin.MinionSprites needs at
        // least three entries.
        MinionImg.sprite = rescin.MinionSprites[0];
        DoubleCoinsProductionImg.sprite = rescin.DoubleCoinsProductionSpr;
        MoreSpaceUnlockedImg.sprite = rescin.MoreSpaceUnlockedSpr;
        CoinImg.sprite = rescin.CoinSpr;
        // The double-coins image is given the small-coins sprite, the same one as CoinsSmallImg.
        CoinsDoubleImg.sprite = rescin.CoinsSmallSpr;
        CoinsSmallImg.sprite = rescin.CoinsSmallSpr;
        FullIndicatorImg.sprite = rescin.FullLandSpr;
        FullImg.sprite = rescin.FullLandSpr;
        GamerBundleBoxIconImg.sprite = rescin.BoxSpr;
        MasterBundleBoxIconImg.sprite = rescin.BoxSpr;
        MinionFromShopImg.sprite = rescin.MinionFromShopSpr;
        // When the title is disabled, TitleImg keeps its old sprite. The Title object is hidden
        // further down.
        if (rescin.TitleImageEnable)
        {
            TitleImg.sprite = rescin.TitleSpr;
        }
        ChooseABoxCoinImg.sprite = rescin.CoinSpr;
        WelcomeBackCoinImg.sprite = rescin.CoinSpr;

        WelcomeText.text = rescin.WelcomeText;
        TapToOpenBoxText.text = rescin.TapToOpenBoxesText;
        IdenticalCanBeMergedText.text = rescin.IdenticalCanBeMergedText;
        RepeatedlyTapToDropText.text = rescin.RepeatedlyTapToOpenText;
        OpenTheShopToPurchaseText.text = rescin.OpenTheShopToPurchaseText;
        UseCoinsToPurchaseDirectlyText.text = rescin.UseCoinsToPurchaseDirectlyText;

        Minion1.sprite = rescin.MinionSprites[0];
        Minion2.sprite = rescin.MinionSprites[0];
        Minion3.sprite = rescin.MinionSprites[1];
        Minion4.sprite = rescin.MinionSprites[1];
        Minion5.sprite = rescin.MinionSprites[2];

        // Cleared and then refilled in order, so MinionsManager.Sprites matches
        // rescin.MinionSprites index for index.
        MinionsManager.Sprites.Clear();

        for (int i = 0; i < rescin.MinionSprites.Length; i++)
        {
            MinionsManager.Sprites.Add(rescin.MinionSprites[i]);
        }

        MinionsManager.Names = rescin.MinionNames;

        // Only entries 0 and 2 get the minion-count wording. AchievementsLst needs at least three
        // entries.
        Achievements.AchievementsLst[0].DescriptionEnd = rescin.ManyMinionsText;
        Achievements.AchievementsLst[2].DescriptionEnd = rescin.ManyMinionsText;
        CratesManager.BoxFromShopSpr = rescin.MinionFromShopSpr;

        Clouds.SetActive(rescin.CloudEnable);
        Fishes.SetActive(rescin.FishesEnable);
        Title.SetActive(rescin.TitleImageEnable);

        // Sets the selected-state sprite on the first child of the sample cell, and then on each
        // map cell in the loop below.
        CellImg.transform.GetChild(0).GetComponent<Image>().sprite = rescin.SelectedCellSpr;

        for (int i = 0; i < CellsOnMapImgs.Length; i++)
        {
            GameObject child = CellsOnMapImgs[i].transform.GetChild(0).gameObject;

            if (child != null)
            {
                child.GetComponent<Image>().sprite = rescin.SelectedCellSpr;
            }
        }

        DisplayShadowOnCells = rescin.DisplayShadowOnCells;
        MinionAnimationType = rescin.MinionAnimationType;

        Share.MessageToShare = rescin.shareMessage;

        // The camera background shows where no UI covers the screen, so it is recoloured along
        // with the sprites.
        camera.backgroundColor = rescin.cameraColor;
        Debug.Log("APPLY " + rescin.productName);
    }
}
