/*
 * Two prestige kinds, Guns valued 0 and Tanks valued 1.
 */
namespace Prestige
{
    public enum PrestigeType
    {
        Guns,
        Tanks
    }
}
