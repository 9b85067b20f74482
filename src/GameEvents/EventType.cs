/*
 * Seven event kinds with explicit values 0 to 6, unaffected by reordering.
 */
namespace GameEvents
{
    public enum EventType
    {
        TicketsBox = 0,
        WeaponBox = 1,
        MagnetBox = 2,
        CoinsBox = 3,
        LevelUpBox = 4,
        SpeedBoostBox = 5,
        BoogieBomb = 6
    }
}
