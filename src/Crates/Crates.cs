// GiftBox and DoubleCoinsProduction import this namespace but use nothing from it; Crate and
// CratesManager live in the global namespace.
namespace Crates
{
}
