/*
 * Runs a repeating 24-hour limited-offer countdown. Three seconds after Start, Init shows the
 * offer button once the unlocked-minion gate passes, resuming the end time saved in PlayerPrefs or
 * starting a fresh window. Update then redraws both texts each frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LimitedOfferTimer : SingletonBehaviour<LimitedOfferTimer>
{
    public Text TimerText;
    public Text Timer2Text;

    public GameObject LimitedOfferButtonGO;

    DateTime _timeToEnd;

    bool _isActive;

    // Start is called before the first frame update
    void Start()
    {
        Invoke("Init", 3);
    }

    public void Activate()
    {
        // Local time is used, and the end time is persisted so a restart resumes the same window.
        _timeToEnd = DateTime.Now.AddHours(24);
        SaveTimer(_timeToEnd);
        LimitedOfferButtonGO.SetActive(true);
        _isActive = true;
    }

    void Init()
    {
        if (MinionsManager.Instance.LastUnlockedMinion >= 4 && PlayerPrefs.GetInt("LimitedOffer") == 0)
        {
            string savedEndTime = PlayerPrefs.GetString("LimitedOfferEndTime");
            if (!String.IsNullOrEmpty(savedEndTime))
            {
                // Reverses SaveTimer, whose string holds the DateTime.ToBinary value as a decimal
                // long; an already expired time is renewed by Update on the next frame.
                long temp = Convert.ToInt64(savedEndTime);

                _timeToEnd = DateTime.FromBinary(temp);

                LimitedOfferButtonGO.SetActive(true);
                _isActive = true;
            }
            else
            {
                Activate();
            }
        }
    }

    void Update()
    {
        if(_isActive)
        {
            TimeSpan timeDifference = _timeToEnd - DateTime.Now;
            TimerText.text = Utilities.NiceReadableHoursMinutes(timeDifference);
            Timer2Text.text = Utilities.NiceReadableHoursMinutes(timeDifference);

            // Past zero, the window rolls over to a new 24 hours from now instead of hiding the
            // button.
            if (timeDifference.TotalSeconds < 0)
            {
                Activate();
            }
        }
    }

    void SaveTimer(DateTime dt)
    {
        long temp = dt.ToBinary();
        PlayerPrefs.SetString("LimitedOfferEndTime", temp.ToString());
    }

    public void OnClick_OpenLimitedOffer()
    {
        SoundManager.Instance.PlaySound(Sounds.OpenStarterPack);

        AdsManager.Instance.HideBanner();
    }
}
