/*
 * Three round booster kinds, Magnet, SpeedUp and Coins, valued 0 to 2.
 */
namespace RoundBooster
{
    public enum BoosterType
    {
        Magnet,
        SpeedUp,
        Coins
    }
}
