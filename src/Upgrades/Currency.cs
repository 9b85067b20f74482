/*
 * Two currencies for upgrades: Coins is 0, Gems is 1.
 */
namespace Upgrades
{
    public enum Currency
    {
        Coins,
        Gems
    }
}
