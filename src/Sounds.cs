/*
 * Twenty-six sound identifiers, implicitly valued 0 to 25 by declaration order.
 */
using UnityEngine;

public enum Sounds
{
    Clicker,
    MinionMerge,
    BoxOpen,
    NewMinionDiscovered,
    PutMinionIntoCell,
    OpenPanel,
    ClosePanel,
    ButtonClick,
    DoubleProductionWatched,
    DropBox,
    CoinProduce,
    ShowSpeech,
    OnMinionBuy,
    StartDragMinion,
    SuccesfulPurchase,
    OnLevelUp,
    GotGift,
    OpenGiftPanel,
    OpenRateMe,
    AchievementUnlocked,
    AchievementGetReward,
    OpenStarterPack,
    GotNewMinion,
    Swipe,
    NotEnough,
    /// <summary>
    /// Valued 25; appending after it leaves every earlier value unchanged.
    /// </summary>
    DropEventBox
}
