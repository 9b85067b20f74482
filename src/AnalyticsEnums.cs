// Imported by CoinsBoxManager and DiscoBombManager, but holds nothing they use: AnalyticsEvent is
// the global enum. Do not add a second AnalyticsEvent here.
namespace AnalyticsEnums
{
}
