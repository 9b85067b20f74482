namespace LitJson
{
    /// <summary>
    /// Specifies whether a field or property should be ignored
    /// when serializing, deserializing, or at both times.
    /// </summary>
    [System.Flags]
    public enum JsonIgnoreWhen {
        Never = 0,
        Serializing = 1 << 0,
        /// <summary>
        /// Serializing | Deserializing, value 3, ignores the member in both directions.
        /// </summary>
        Deserializing = 1 << 1,
    }
}
