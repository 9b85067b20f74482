// Stand-in for the analytics SDK imported as the LionSdk namespace. The game only imports the
// namespace and calls none of it, so only one empty class is here, for the using directive to
// compile.
namespace LionSdk
{
    public static class Analytics
    {
    }
}
