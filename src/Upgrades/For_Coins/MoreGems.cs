namespace Upgrades.For_Coins
{
    /// <summary>
    /// The coin-priced more-gems upgrade of slot 2; its behaviour is Upgrades.MoreGems.
    /// </summary>
    public class MoreGems : Upgrades.MoreGems
    {
    }
}
