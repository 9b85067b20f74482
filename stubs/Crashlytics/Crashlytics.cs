// Stand-in for Fabric's Crashlytics Unity SDK (crash reports): nothing is sent or crashed; each
// report is printed.
using UnityEngine;

namespace Fabric.Crashlytics
{
    public static class Crashlytics
    {
        /// <summary>
        /// The real SDK ends the app here; this returns, so later code still runs.
        /// </summary>
        public static void Crash()
        {
            Debug.Log("Crashlytics: Crash");
        }

        public static void ThrowNonFatal()
        {
            Debug.Log("Crashlytics: ThrowNonFatal");
        }

        public static void RecordCustomException(string name, string reason, string stackTraceString)
        {
            Debug.Log("Crashlytics: RecordCustomException " + name + ": " + reason + "\n" + stackTraceString);
        }

        public static void SetKeyValue(string key, string value)
        {
            Debug.Log("Crashlytics: SetKeyValue " + key + " = " + value);
        }

        public static void Log(string message)
        {
            Debug.Log("Crashlytics: Log " + message);
        }
    }
}
