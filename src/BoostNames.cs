/// <summary>
/// Names for the slots of UpgradesManager.Upgrades, so each value is a list index. Slot 0, the
/// faster boxes upgrade, is not reached by name.
/// </summary>
public enum BoostNames
{
    BetterBoxes = 1,
    MoreGems = 2,
    DoubleBox = 3,
    ExtraTierBox = 4
}
