/*
 * Periodically drops a mystery box onto a free map cell and runs a reward panel offering a minion
 * that the player can raise by watching rewarded videos. StartTimer arms a countdown once more
 * than two minions are unlocked. Update counts it down, then tries a drop every frame until a free
 * cell exists, and DropBox resets the countdown whether or not a box spawns. ShowRewardPanel picks
 * the starting minion, each video or Sherlock click raises it by one up to a cap, and closing the
 * panel spawns a crate for the chosen index.
 */
using UnityEngine;
using UnityEngine.UI;

public class MysteryBox : SingletonBehaviour<MysteryBox> 
{
    public bool Enable;
    public Text TitleText;
    public GameObject MystebyBoxPrefab;

    public GameObject PanelGO;
    public Text MinionNameText;
    public Image MinionImg;
    public GameObject UpgradeButtonGO;
    public GameObject UpgradedSuccesfulGO;
    public GameObject WatchAdTextGO;
    public GameObject CloseButtonGO;
    public Animator TitleAnimator;
    public Sprite SherlockBtnSpr;
    public GameObject SherlockBtnText;


    /// <summary>
    /// Seconds left before the next drop attempt; Update counts it down only while _activated is
    /// set.
    /// </summary>
    private float _currTimer;
    private bool _activated;

    private int _currMinionIndex;
    private int _maximumMinionIndex;

    private bool _mysterySherlockActivated;

    /// <summary>
    /// Countdown length in seconds, and the percent chance that a drop attempt spawns a box.
    /// </summary>
    private int _timer = 300;
    private int _chanceToDrop = 100;

    public void StartTimer()
    {
        if(Enable)
        {
            if (!_activated && MinionsManager.Instance.LastUnlockedMinion > 2)
            {
                if (_timer == 280) _timer = 100;

                _activated = true;
                _currTimer = _timer;
            }

            // Scheduled on every enabled call, including the repeat calls from
            // DropMysteryBoxIfAvailable made after _activated is already set.
            Invoke("CheckMysterySherlockAvailabitity", 1);
        }
    }

    private void CheckMysterySherlockAvailabitity()
    {
    }

    void Update ()
    {
        // Once the countdown reaches zero, the else branch runs every frame. A drop then waits for
        // a free cell, and before activation the call does nothing.
        if (_activated && _currTimer > 0)
        {
            _currTimer -= Time.deltaTime;
        }
        else
        {
            DropMysteryBoxIfAvailable();
        }
    }

    public void DropMysteryBoxIfAvailable()
    {
        if(Enable)
            if (_activated && _currTimer <= 0 && Map.Instance.IsFreeCellAvailable())
            {
                DropBox();
                StartTimer();
            }
    }

    [ContextMenu("DropBox")]
    void DropBox()
    {
        // More mystery box
        if (PlayerPrefs.GetInt("MoreMystery") == 1)
        {
            _chanceToDrop = 100;
        }

        // The int overload excludes the upper bound, so rnd is 0..99 and a chance of 100 always
        // drops.
        int rnd = Random.Range(0, 100);

        if (rnd < _chanceToDrop)
        {
            GameObject box = Instantiate(MystebyBoxPrefab);

            // Takes a random free cell and marks it occupied, so later drops and crates skip it.
            Transform cellTransform = Map.Instance.GetRndFreeCellTransform();
            box.transform.SetParent(cellTransform);
            cellTransform.GetComponent<Cell>().IsEmpty = false;

            box.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 10);
            box.transform.localScale = new Vector2(MapSettings.Instance.GetCrateScale(LevelSystem.Instance.CurrentLevel),
                                                   MapSettings.Instance.GetCrateScale(LevelSystem.Instance.CurrentLevel));

            _currTimer = _timer;

            SoundManager.Instance.PlaySound(Sounds.DropBox);

            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Drop_MysteryBox);
        }
        else
        {
            _currTimer = _timer;
        }
    }

    public void ShowRewardPanel(string titleText)
    {
        SoundManager.Instance.PlaySound(Sounds.OpenPanel);

        PanelGO.SetActive(true);
        PanelGO.GetComponentInChildren<Animator>().SetTrigger("Open");
        TitleText.text = titleText;

        // The offered minion is drawn from six to five below the last unlocked one. With
        // LastUnlockedMinion at 10, the minimum is 4 and the exclusive maximum is 6, so the index
        // is 4 or 5. An index of 0 is bumped to 1.
        int minimumMinionIndex = MinionsManager.Instance.LastUnlockedMinion - 6;
        if (minimumMinionIndex < 0) minimumMinionIndex = 0;

        _maximumMinionIndex = MinionsManager.Instance.LastUnlockedMinion - 4;
        if (_maximumMinionIndex < 0) _maximumMinionIndex = 0;

        _currMinionIndex = Random.Range(minimumMinionIndex, _maximumMinionIndex);
        if (_currMinionIndex == 0) _currMinionIndex = 1;

        MinionNameText.text = MinionsManager.Instance.Names[_currMinionIndex];
        MinionImg.sprite = MinionsManager.Instance.Sprites[_currMinionIndex];

        UpgradedSuccesfulGO.SetActive(false);
        UpgradeButtonGO.SetActive(true);
        WatchAdTextGO.SetActive(true);

        DeactivateGOWithDelay.Instance.OnClick_Activate(CloseButtonGO);

        // Starting animation
        TitleAnimator.SetTrigger("Start");
    }

    public void OnClick_Upgrade()
    {
        if (!_mysterySherlockActivated)
            AdsManager.Instance.ShowRewardedVideo(VideoType.MysteryBox);
        else
            VideoWatchedCallback();
    }

    public void VideoWatchedCallback()
    {
        AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_MysteryBox);

        // Each video raises the minion by one. Starting at 5 with a cap of 6, one video reaches 6,
        // hides the upgrade button and shows the success state, so the cap itself is the last
        // minion offered.
        _currMinionIndex++;
        if (_currMinionIndex >= _maximumMinionIndex)
        {
            UpgradeButtonGO.SetActive(false);
            WatchAdTextGO.SetActive(false);
            UpgradedSuccesfulGO.SetActive(true);
            SoundManager.Instance.PlaySound(Sounds.OpenPanel);
        }

        MinionNameText.text = MinionsManager.Instance.Names[_currMinionIndex];
        MinionImg.sprite = MinionsManager.Instance.Sprites[_currMinionIndex];
    }

    public void OnClick_Close()
    {
        PanelGO.GetComponentInChildren<Animator>().SetTrigger("Close");
        DeactivateGOWithDelay.Instance.OnClick_Deactivate(PanelGO);

        // The spawned crate matches whichever minion index the panel was showing when it closed.
        CratesManager.Instance.SpawnCrate(_currMinionIndex, false);
        SoundManager.Instance.PlaySound(Sounds.ClosePanel);
    }

    /// <summary>
    /// After this call, upgrades skip the rewarded video and apply immediately.
    /// </summary>
    public void ActivateMysterySherlock()
    {
        UpgradeButtonGO.GetComponent<Image>().sprite = SherlockBtnSpr;
        SherlockBtnText.SetActive(true);
        _mysterySherlockActivated = true;
    }
}
