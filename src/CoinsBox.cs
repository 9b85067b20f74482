/*
 * Drops a coin crate onto a random free map cell at intervals and pays out coins when a crate is
 * opened. StartTimer arms a 220-second countdown once MinionsManager.LastUnlockedMinion is at
 * least 5. Update counts that down, and at zero DropCoinsBoxIfAvailable tries a drop, which resets
 * the countdown. Opening the crate calls ShowRewardPanel, which pays 40 seconds' worth of coin
 * production at once. A watched video then adds twice that amount, for triple in total.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsBox : SingletonBehaviour<CoinsBox>
{
    public GameObject CoinsBoxPrefab;
    public GameObject PanelGO;
    public Text CoinsAmountText;
    public GameObject WatchButtonGO;
    public GameObject CloseButton;

    public bool Enable;

    private float _currTimer = 0;
    private bool _activated = false;
    private double _coinsReward = 0;

    /// <summary>
    /// The seconds between drop attempts, and the percentage chance that an attempt drops a crate.
    /// Random.Range(0, 100) returns 0 to 99, so a value of 100 lets every roll pass.
    /// </summary>
    private int _timer = 220;
    private int _chanceToDrop = 100;

    public void StartTimer()
    {
        if (Enable)
        {
            // The _activated check means a later call does not restart a countdown that is already
            // running.
            if(_activated == false && MinionsManager.Instance.LastUnlockedMinion >= 5)
            {
                _activated = true;
                _currTimer = _timer;
            }
        }
    }

    public void StartTimerWithDelay()
    {
        Invoke("StartTimer", 3);
    }

    private void Update()
    {
        if (Enable)
        {
            if (_activated && _currTimer > 0)
            {
                _currTimer -= Time.deltaTime;
            }
            else
            {
                // This runs every frame that no countdown is running, including before activation.
                // The method's own check makes those calls do nothing.
                DropCoinsBoxIfAvailable();
            }
        }
    }

    public void DropCoinsBoxIfAvailable()
    {
        if(Enable)
        {
            if (_activated &&  _currTimer <= 0)
            {
                DropBox();
                // StartTimer returns early here because _activated is still true. DropBox has
                // already reset _currTimer, and that reset is what rearms the next drop.
                StartTimer();
            }
        }
    }

    [ContextMenu("DropBox")]
    private void DropBox()
    {
        int rnd = Random.Range(0, 100);

        // With no free cell, no crate drops, and the timer only resets, so the next attempt comes
        // 220 seconds later.
        if (rnd < _chanceToDrop && Map.Instance.IsFreeCellAvailable())
        {
            GameObject box = Instantiate(CoinsBoxPrefab);
            Transform cellTransform = Map.Instance.GetRndFreeCellTransform();
            box.transform.SetParent(cellTransform);
            // Marks the cell as occupied so later drops skip it. CoinsBoxCrate clears the flag
            // when the crate is opened.
            cellTransform.GetComponent<Cell>().IsEmpty = false;
            box.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 10);
            box.transform.localScale = new Vector2(MapSettings.Instance.GetCrateScale(LevelSystem.Instance.CurrentLevel), MapSettings.Instance.GetCrateScale(LevelSystem.Instance.CurrentLevel));

            _currTimer = _timer;
            SoundManager.Instance.PlaySound(Sounds.DropBox);
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.CoinBoxDrop);
        }
        else
        {
            _currTimer = _timer;
        }
    }

    public void ShowRewardPanel()
    {
        SoundManager.Instance.PlaySound(Sounds.OpenPanel);
        PanelGO.SetActive(true);
        PanelGO.GetComponentInChildren<Animator>().SetTrigger("Open");
        // For example, with CoinsSec at 5 the reward is 200, and the panel offers 600.
        _coinsReward = GameManager.Instance.CoinsSec * 40;
        CoinsAmountText.text = "You received " + Utilities.NiceCurrencyFormat(_coinsReward, 2) + " coins. Would you like to <color=#ffa500ff>triple</color> them to <color=#ffa500ff>" + Utilities.NiceCurrencyFormat(_coinsReward * 3, 2) + "</color>?";
        GameManager.Instance.AddCoins(_coinsReward);
        WatchButtonGO.SetActive(true);
    }

    public void OnClick_Watch()
    {
        AdsManager.Instance.ShowRewardedVideo(VideoType.CoinsBox);
    }

    public void VideoWatchedCallback()
    {
        AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_CoinsBox);
        CloseButton.SetActive(true);
        WatchButtonGO.SetActive(false);
        CoinsAmountText.text = "Here are your <color=#ffa500ff>" + Utilities.NiceCurrencyFormat(_coinsReward * 3, 2) + "</color> coins!";
        // The single amount was already paid in ShowRewardPanel, so adding twice more makes
        // triple. For example, 200 plus 400 gives 600.
        GameManager.Instance.AddCoins(_coinsReward * 2);
        SoundManager.Instance.PlaySound(Sounds.OpenPanel);
    }

    public void OnClick_Close()
    {
        PanelGO.GetComponentInChildren<Animator>().SetTrigger("Close");
        // Hands the panel to DeactivateGOWithDelay instead of deactivating it here, after the
        // Close trigger is set.
        DeactivateGOWithDelay.Instance.OnClick_Deactivate(PanelGO);
        SoundManager.Instance.PlaySound(Sounds.DoubleProductionWatched);
    }

}
