/*
 * Connects the Tenjin SDK on start and on every resume. It sends the "1st_rewarded" and
 * "3rd_rewarded" events when a persisted count of watched videos reaches 1 or 3 within the
 * player's first 24 hours. The methods under the debug marker call the same SDK operations
 * directly.
 */
using UnityEngine;

public class TenjinManager : MonoBehaviour {

    /// <summary>
    /// Loaded from and saved to the "VideosWatchedCounter" PlayerPrefs key, so the count survives
    /// restarts.
    /// </summary>
    private int videosWatchedCounter;

    private string apiKey = "YOUR_TENJIN_API_KEY";

	void Start () {

        apiKey = "YOUR_TENJIN_API_KEY";

        BaseTenjin instance = Tenjin.getInstance(apiKey);
        instance.Connect();

	    videosWatchedCounter = PlayerPrefs.GetInt("VideosWatchedCounter");
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            
        }
        else
        {
            // Only resuming (pauseStatus false) reconnects; pausing does nothing.
            BaseTenjin instance = Tenjin.getInstance(apiKey);
            instance.Connect();
        }
    }

    public void OnVideoWatched()
    {
        videosWatchedCounter += 1;
        PlayerPrefs.SetInt("VideosWatchedCounter", videosWatchedCounter);

        
        // Tests equality, not a threshold. Each event is sent at most once per stored count, and a
        // count reached after the first 24 hours never sends the event later.
        if (videosWatchedCounter == 1)
        {
            // PlayTime is looked up with GetComponent on this GameObject each time.
            if (!GetComponent<PlayTime>().First24HoursOver())
            {
                Send1thRewardedEvent();
            }
        }
        if (videosWatchedCounter == 3)
        {
            if (!GetComponent<PlayTime>().First24HoursOver())
            {
                Send3thRewardedEvent();
            }
        }
    }

    public void Send1thRewardedEvent()
    {
        BaseTenjin instance = Tenjin.getInstance(apiKey);
        instance.SendEvent("1st_rewarded");
    }

    public void Send3thRewardedEvent()
    {
        BaseTenjin instance = Tenjin.getInstance(apiKey);
        instance.SendEvent("3rd_rewarded");
    }

    //**************DEBUG
    public void Init()
    {
        BaseTenjin instance = Tenjin.getInstance(apiKey);
        instance.Init(apiKey);
    }

    public void Connect()
    {
        BaseTenjin instance = Tenjin.getInstance(apiKey);
        instance.Connect(apiKey);
    }

    public void SendEvent1()
    {
        Debug.Log("Send1thRewardedEvent");
        BaseTenjin instance = Tenjin.getInstance(apiKey);
        instance.SendEvent("1st_rewarded");
    }

    public void SendEvent2()
    {
        Debug.Log("Send3thRewardedEvent");
        BaseTenjin instance = Tenjin.getInstance(apiKey);
        instance.SendEvent("3rd_rewarded");
    }
}
