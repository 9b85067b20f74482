/*
 * Debug hooks into Fabric Crashlytics: a forced crash, a non-fatal report, a custom exception with
 * placeholder strings, a key holding the last unlocked minion, and a log line.
 */
using UnityEngine;
using UnityEngine.UI;

using Fabric.Crashlytics;

public class CrashlyticsTests : MonoBehaviour
{
    public void Crash()
    {
        Crashlytics.Crash();
    }

    public void NonFatal()
    {
        Crashlytics.ThrowNonFatal();
    }

    public void CustomException()
    {
        Crashlytics.RecordCustomException("anyName", "anyReason", "anyStackTrace");
    }

    public void SetKeyValue()
    {
        Crashlytics.SetKeyValue("latestMinion", MinionsManager.Instance.LastUnlockedMinion.ToString());
    }

    public void Log()
    {
        Crashlytics.Log("log entry");
    }


}
