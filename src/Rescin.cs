using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One reskin of the game as a data asset: build identity, art, tutorial texts and scene switches.
/// RescinsManager.ApplyRescin copies it onto the scene.
/// </summary>
public class Rescin : ScriptableObject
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
    public Sprite BackgroundSpr;
    public Sprite BoostBtnSpr;
    public Sprite TotalCoinsSpr;
    public Sprite CoinsSecSpr;
    public Sprite BoxSpr;
    public Sprite CellSpr;
    public Sprite SelectedCellSpr;
    public Sprite DoubleCoinsProductionSpr;
    public Sprite MoreSpaceUnlockedSpr;
    public Sprite CoinSpr;
    public Sprite CoinsSmallSpr;
    public Sprite FullLandSpr;
    public Sprite MinionFromShopSpr;
    public Sprite TitleSpr;
    /// <summary>
    /// One sprite a minion tier, lowest first; the tutorial images need at least three.
    /// </summary>
    public Sprite[] MinionSprites;
    /// <summary>
    /// One name a tier, written as "1. Name"; the collection view shows the part after the dot.
    /// </summary>
    public List<string> MinionNames;

    [Space]
    [Header("Texts")]
    public string WelcomeText;
    public string TapToOpenBoxesText;
    public string IdenticalCanBeMergedText;
    public string RepeatedlyTapToOpenText;
    public string OpenTheShopToPurchaseText;
    public string UseCoinsToPurchaseDirectlyText;
    /// <summary>
    /// Ending of the minion achievements' descriptions, such as "minions".
    /// </summary>
    public string ManyMinionsText;
    public string shareMessage;

    [Space]
    [Header("Miscellaneous")]
    public bool TitleImageEnable;
    public bool CloudEnable;
    public bool FishesEnable;
    public bool DisplayShadowOnCells = true;
    public MinionAnimationType MinionAnimationType;
    public Color cameraColor;
}
