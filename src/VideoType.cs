/*
 * Twenty-four video purposes implicitly valued 0 to 23 in declaration order.
 */
using UnityEngine;

public enum VideoType
{
    DoubleCoinsProduction,
    MysteryBox,
    GetMinionFromShop,
    WelcomeBack,
    CoinsBox,
    PickABoxMinigame,
    ReduceDailyTimer,
    DoublePinata,
    Ticket,
    WeaponBox,
    TwoInOne,
    MagnetBox,
    DiscoBomb,
    LevelUp,
    PrestigeBoost,
    SpeedBoostBox,
    NotEnoughCoinsUpgrade,
    ExtendBonus,
    SuperUpgrade,
    GoldenWeaponsBox,
    RoundBooster,
    UnlockCell,
    PinataHead,
    /// <summary>
    /// Valued 23; adding members after it keeps earlier values intact.
    /// </summary>
    FlyingItem
}
