// Stand-in for the Facebook Unity SDK (Facebook.Unity). The game only imports the namespace and
// calls none of it, so only its entry class is here, empty, for the using directive to compile.
namespace Facebook.Unity
{
    public static class FB
    {
    }
}
