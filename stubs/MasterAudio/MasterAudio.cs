// Stand-in for Master Audio (DarkTonic.MasterAudio). The game only imports the namespace and calls
// none of it, so only its entry class is here, empty, for the using directive to compile.
namespace DarkTonic.MasterAudio
{
    public class MasterAudio
    {
    }
}
