// Stand-in for the PreciseLocale plug-in: the device's region is the region of the process's
// current culture.
using System.Globalization;

public static class PreciseLocale
{
    // The invariant culture has no region of its own; .NET names its region "IV".
    private const string InvariantRegion = "IV";

    /// <summary>
    /// The two-letter ISO code of the region, e.g. "DE".
    /// </summary>
    public static string GetRegion()
    {
        string culture = CultureInfo.CurrentCulture.Name;
        return culture.Length == 0 ? InvariantRegion : new RegionInfo(culture).TwoLetterISORegionName;
    }
}
