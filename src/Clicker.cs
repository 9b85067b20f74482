using UnityEngine;
using UnityEngine.UI;
using Upgrades;

/// <summary>
/// The crate dropper. Its bar fills in game time, and each tap on it adds tapTime; a full bar drops
/// a crate on a free cell. It runs from the RepeatedlyTapDoDrop tutorial step on, and stops with a
/// full bar while the board is full, until the next merge calls StartTimer.
/// </summary>
public class Clicker : SingletonBehaviour<Clicker>
{
    [SerializeField] private Image progressbar;
    [SerializeField] private GameObject fullIndicator;

    /// <summary>
    /// Seconds per crate without upgrades. Each level of the speed upgrade (slot 0) multiplies it
    /// by dropTimeFactorPerLevel.
    /// </summary>
    [SerializeField] private float dropTime = 6f;
    [SerializeField] private float dropTimeFactorPerLevel = 0.9f;
    [SerializeField] private float tapTime = 0.5f;
    /// <summary>
    /// The bought faster crates ("FasterCrates") keep this factor for good.
    /// </summary>
    [SerializeField] private float fasterCratesFactor = 0.5f;
    [SerializeField] private float botDropTime = 0.5f;

    private float timer;
    private bool isStopped;
    private bool fasterCrates;
    private bool dropFasterFromBot;

    private void Start()
    {
        // Purchaser only copies this key into its own flag, so it is read here too.
        fasterCrates = PlayerPrefs.GetInt("FasterCrates") == 1;
    }

    private void Update()
    {
        if (CanRun())
        {
            AddTime(Time.deltaTime);
        }
    }

    public void OnClick_Tap()
    {
        if (CanRun())
        {
            AddTime(tapTime);
        }
    }

    /// <summary>
    /// Called after every merge; it only restarts a dropper that a full board has stopped.
    /// </summary>
    public void StartTimer()
    {
        if (isStopped)
        {
            isStopped = false;
            timer = 0;
            fullIndicator.SetActive(false);
        }
    }

    public void OnBuyFasterCrates()
    {
        fasterCrates = true;
    }

    public void DropWeaponFasterFromBot()
    {
        dropFasterFromBot = true;
    }

    /// <summary>
    /// An empty bar at normal speed, for a fresh board; it also ends the bot's fast drops.
    /// </summary>
    public void ResetTimerAfterPrestige()
    {
        dropFasterFromBot = false;
        isStopped = false;
        timer = 0;
        fullIndicator.SetActive(false);
    }

    private bool CanRun()
    {
        return !isStopped && TutorialManager.Instance.currentStep >= TutorialStep.RepeatedlyTapDoDrop;
    }

    private void AddTime(float seconds)
    {
        timer += seconds;
        float currentDropTime = GetDropTime();
        if (timer >= currentDropTime)
        {
            DropCrate();
        }
        progressbar.fillAmount = timer / currentDropTime;
    }

    private void DropCrate()
    {
        if (!Map.Instance.IsFreeCellAvailable())
        {
            isStopped = true;
            fullIndicator.SetActive(true);
            return;
        }

        timer = 0;
        // SpawnCrate takes the crate's tier from the BetterBoxes upgrade itself.
        CratesManager.Instance.SpawnCrate(0);

        if (TutorialManager.Instance.currentStep == TutorialStep.RepeatedlyTapDoDrop)
        {
            TutorialManager.Instance.OnCrateDropped();
        }
    }

    private float GetDropTime()
    {
        if (dropFasterFromBot)
        {
            return botDropTime;
        }

        float time = dropTime * Mathf.Pow(dropTimeFactorPerLevel, UpgradesManager.Instance.Upgrades[0].CurrentLevel);
        if (fasterCrates)
        {
            time *= fasterCratesFactor;
        }
        return time;
    }
}
