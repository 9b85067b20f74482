namespace Upgrades
{
    /// <summary>
    /// Raises the tier of the dropped weapons: each level is one tier, so MaxLevel must stay below
    /// the number of weapon sprites.
    /// </summary>
    public class BetterBoxes : UpgradeBase
    {
        public int GetMinionIndex()
        {
            return CurrentLevel;
        }
    }
}
