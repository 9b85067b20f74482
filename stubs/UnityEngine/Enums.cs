// Stand-in for UnityEngine's enums and constants: KeyCode, SystemLanguage, RuntimePlatform, SleepTimeout, Space.
namespace UnityEngine
{
    /// <summary>
    /// Keys the game reads (Escape is Android's back key).
    /// </summary>
    public enum KeyCode
    {
        Escape = 27,
        A = 97,
        B = 98,
        C = 99,
        L = 108
    }

    /// <summary>
    /// The language of the device.
    /// </summary>
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown
    }

    /// <summary>
    /// The platform the game runs on.
    /// </summary>
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11
    }

    /// <summary>
    /// Values for Screen.sleepTimeout.
    /// </summary>
    public static class SleepTimeout
    {
        /// <summary>
        /// The screen never dims.
        /// </summary>
        public const int NeverSleep = -1;
    }

    /// <summary>
    /// The coordinate space of a move or rotation.
    /// </summary>
    public enum Space
    {
        World,
        Self
    }
}
