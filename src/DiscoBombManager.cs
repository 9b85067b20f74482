/*
 * Runs the timed boost that follows a rewarded video. When the popup closes, StartEffect raises
 * Time.timeScale, sets the music pitch to 1.5 and starts the disco rays, then schedules
 * StopEffect. StopEffect puts back normal speed and pitch only when no other effect that needs
 * them is running. It then restarts the DiscoBombSpawner countdown on the same GameObject. Awake
 * publishes the single Instance.
 */
using AnalyticsEnums;
using DiscoRays;
using Facebook;
using Features;
using GameEvents.DiscoBomb;
using Tickets;
using UnityEngine;
using UnityEngine.UI;

public class DiscoBombManager : MonoBehaviour
{
    public static DiscoBombManager Instance;

    [SerializeField]
    private Sprite rewardSprite;

    [SerializeField]
    private DiscoRaysEffect discoRaysEffect;

    public float MultiplySpeedFactor = 2f;
    public float MulpliplyProfitFactor = 2f;
    public float Duration = 15f;
    public bool EffectEnabled = false;

    public System.Action onVideoEffectClose;

    [SerializeField] private FasterWeaponDrop fasterWeaponDrop;

    [SerializeField]
    private Pinata.Pinata pinata;

	// Use this for initialization
	void Awake () {

        Instance = this;
	}

    void Start()
    {
        onVideoEffectClose += OnVideoEffectClosed;
    }

    public void OnVideoWatched()
    {
        // The profit factor appears in the popup text.
        var rewardText = "x" + MultiplySpeedFactor + " TIME BOOST \nx" + MulpliplyProfitFactor + " PROFIT BOOST \nfor " + (int)Duration + " seconds!";
        VideoWatchedEffect.Instance.ShowEffect(rewardText, rewardSprite, onVideoEffectClose);
        FacebookAnalyticsManager.TrackEvent("boogiebomb_shown");
    }

    public void OnVideoEffectClosed()
    {
        AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_BoogieBomb);
        StartEffect();
    }

    void StartEffect()
    {
        // Invoke runs on scaled time, so this waits Duration × 2 game seconds. With the defaults
        // that is 30 game seconds at 2× speed, which is 15 real seconds and matches the "15
        // seconds" in the text.
        Invoke("StopEffect", Duration * 2);
        Time.timeScale = MultiplySpeedFactor;
        discoRaysEffect.StartEffect(Duration * 2);
        GameObject.Find("Music").GetComponent<AudioSource>().pitch = 1.5f;
        EffectEnabled = true;
    }

    void StopEffect()
    {
        // Normal speed returns only if the pinata is off and there is either no
        // RoundBoosterHandler or its frenzy is not active. Otherwise the speed is left to that
        // effect.
        if(!pinata.IsActivated() && RoundBooster.RoundBoosterHandler.Instance == null)
        {
            Time.timeScale = 1;
        }else if (!pinata.IsActivated() && RoundBooster.RoundBoosterHandler.Instance != null && !RoundBooster.RoundBoosterHandler.Instance.FrenzyActivated)
        {
            Time.timeScale = 1;
        }

        // The pitch reset also requires the faster weapon drop to be off, since that effect keeps
        // the raised pitch too.
        if (!fasterWeaponDrop.IsActivated() && !pinata.IsActivated() && RoundBooster.RoundBoosterHandler.Instance == null)
        {
            GameObject.Find("Music").GetComponent<AudioSource>().pitch = 1f;
        }
        else if(!fasterWeaponDrop.IsActivated() && !pinata.IsActivated() && RoundBooster.RoundBoosterHandler.Instance != null && !RoundBooster.RoundBoosterHandler.Instance.FrenzyActivated)
        {
            GameObject.Find("Music").GetComponent<AudioSource>().pitch = 1f;
        }

        // Starts the countdown to the next bomb box. This needs a DiscoBombSpawner on this
        // GameObject.
        GetComponent<DiscoBombSpawner>().StartTimer();
        discoRaysEffect.StopEffect();
        EffectEnabled = false;
    }
}
