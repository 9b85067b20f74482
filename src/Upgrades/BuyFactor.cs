/*
 * Purchase amount choice: x1 is 0, Max is 1.
 */
namespace Upgrades
{
    public enum BuyFactor
    {
        x1,
        Max
    }
}
