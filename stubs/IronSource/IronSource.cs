// Stand-in for the IronSource Unity SDK: IronSource.Agent's rewarded video, and IronSourceEvents,
// the object that raises the SDK's events. A plain ad network: like the SDK, it loads a rewarded
// video by itself (once first reached and again after each show), LoadDelay seconds of game time
// later; showing a loaded video raises shown, reward and closed on the next frame. Calls and events
// are printed. The events object lives on its own DontDestroyOnLoad object, made again when the
// engine has destroyed it, and keeps the video's state there.
using System.Collections;
using UnityEngine;

public class IronSource
{
    private static readonly IronSource agent = new IronSource();

    public static IronSource Agent
    {
        get { return agent; }
    }

    public bool isRewardedVideoAvailable()
    {
        bool available = IronSourceEvents.Runner.IsRewardedVideoAvailable();
        Debug.Log("IronSource: isRewardedVideoAvailable " + available);
        return available;
    }

    public void showRewardedVideo()
    {
        Debug.Log("IronSource: showRewardedVideo");
        IronSourceEvents.Runner.ShowRewardedVideo();
    }
}

public class IronSourceEvents : MonoBehaviour
{
    private const float LoadDelay = 1f;

    private static IronSourceEvents runner;

    private bool rewardedVideoAvailable;

    internal static IronSourceEvents Runner
    {
        get
        {
            if (runner == null)
            {
                GameObject runnerObject = new GameObject("IronSourceEvents", typeof(IronSourceEvents));
                DontDestroyOnLoad(runnerObject);
                runner = runnerObject.GetComponent<IronSourceEvents>();
                runner.StartCoroutine(runner.LoadRewardedVideoAfterDelay());
            }
            return runner;
        }
    }

    internal bool IsRewardedVideoAvailable()
    {
        return rewardedVideoAvailable;
    }

    internal void ShowRewardedVideo()
    {
        if (!rewardedVideoAvailable)
        {
            Debug.Log("IronSource: onRewardedVideoAdShowFailedEvent: no video available");
            return;
        }
        rewardedVideoAvailable = false;
        Debug.Log("IronSource: onRewardedVideoAvailabilityChangedEvent False");
        StartCoroutine(PlayRewardedVideoNextFrame());
    }

    private IEnumerator PlayRewardedVideoNextFrame()
    {
        yield return null;
        Debug.Log("IronSource: onRewardedVideoAdOpenedEvent");
        Debug.Log("IronSource: onRewardedVideoAdRewardedEvent");
        Debug.Log("IronSource: onRewardedVideoAdClosedEvent");
        StartCoroutine(LoadRewardedVideoAfterDelay());
    }

    private IEnumerator LoadRewardedVideoAfterDelay()
    {
        yield return new WaitForSeconds(LoadDelay);
        rewardedVideoAvailable = true;
        Debug.Log("IronSource: onRewardedVideoAvailabilityChangedEvent True");
    }
}
