/*
 * Ten tutorial steps valued 0 to 9, with Finished last.
 */
using UnityEngine;

public enum TutorialStep
{
    Welcome,
    TapToOpenCrates,
    LetsDoItAgain,
    IdenticalCanBeMerged,
    DisplayAnimation,
    RepeatedlyTapDoDrop,
    WaitingBeforeShop,
    OpenTheShop,
    UseYourCoins,
    Finished
}
