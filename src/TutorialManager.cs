using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Leads a new player through two guided crates, the first merge, the crate dropper and the shop.
/// The manager owns every step change; stepsGO holds one hint object per TutorialStep in enum order,
/// and only the current step's hint is shown. Only the end is saved, so an unfinished tutorial
/// starts again at Welcome.
/// </summary>
public class TutorialManager : SingletonBehaviour<TutorialManager>
{
    public TutorialStep currentStep;
    /// <summary>
    /// Needs at least the entries up to [3], the merge hint, which MinionsManager hides on every
    /// new tier.
    /// </summary>
    public List<GameObject> stepsGO;

    /// <summary>
    /// Welcome and DisplayAnimation send no event, so Tutorial_N is not the step number.
    /// </summary>
    private static readonly Dictionary<TutorialStep, AnalyticsEvent> stepEvents = new Dictionary<TutorialStep, AnalyticsEvent>
    {
        { TutorialStep.TapToOpenCrates, AnalyticsEvent.Tutorial_1_TapToOpenCrates },
        { TutorialStep.LetsDoItAgain, AnalyticsEvent.Tutorial_2_LetsDoItAgain },
        { TutorialStep.IdenticalCanBeMerged, AnalyticsEvent.Tutorial_3_IdenticalCanBeMerged },
        { TutorialStep.RepeatedlyTapDoDrop, AnalyticsEvent.Tutorial_4_RepeatedlyTapDoDrop },
        { TutorialStep.WaitingBeforeShop, AnalyticsEvent.Tutorial_5_WaitingBeforeShop },
        { TutorialStep.OpenTheShop, AnalyticsEvent.Tutorial_6_OpenTheShop },
        { TutorialStep.UseYourCoins, AnalyticsEvent.Tutorial_7_UseYourCoins },
        { TutorialStep.Finished, AnalyticsEvent.Tutorial_8_Finished }
    };

    protected override void Awake()
    {
        base.Awake();
        // Restored before any Start, because the spawns at start-up read the step.
        currentStep = PlayerPrefs.GetInt("TutorialFinished") == 1 ? TutorialStep.Finished : TutorialStep.Welcome;
    }

    private void Start()
    {
        ShowStepHint();
    }

    /// <summary>
    /// The Welcome hint's next button. The first crate drops into cell 1.
    /// </summary>
    public void OnClick_Next()
    {
        SetStep(TutorialStep.TapToOpenCrates);
        CratesManager.Instance.SpawnCrate(0);
    }

    /// <summary>
    /// The second crate drops into cell 2.
    /// </summary>
    public void OnFirstCrateUnlock()
    {
        SetStep(TutorialStep.LetsDoItAgain);
        CratesManager.Instance.SpawnCrate(0);
    }

    public void OnSecondCrateUnlock()
    {
        SetStep(TutorialStep.IdenticalCanBeMerged);
        // The spawn that calls this locks its minion right afterwards, so both minions are
        // unlocked once it has landed.
        Invoke("AllowDragMinions", 0.5f);
    }

    private void AllowDragMinions()
    {
        for (int i = 0; i < MinionsManager.Instance.Minions.Count; i++)
        {
            if (MinionsManager.Instance.Minions[i] != null)
            {
                MinionsManager.Instance.Minions[i].CanDrag = true;
            }
        }
    }

    /// <summary>
    /// From here on the crate dropper runs.
    /// </summary>
    public void OnMinionsMerged()
    {
        SetStep(TutorialStep.RepeatedlyTapDoDrop);
    }

    /// <summary>
    /// Clicker calls this for its first crate.
    /// </summary>
    public void OnCrateDropped()
    {
        SetStep(TutorialStep.WaitingBeforeShop);
    }

    public void DisplayShopMessage()
    {
        SetStep(TutorialStep.OpenTheShop);
    }

    /// <summary>
    /// Bound to the shop button next to Shop.OnClick_Shop, which does not tell the tutorial.
    /// </summary>
    public void OnClick_OpenShop()
    {
        if (currentStep == TutorialStep.OpenTheShop)
        {
            SetStep(TutorialStep.UseYourCoins);
        }
    }

    public void OnMinionBuy()
    {
        SetStep(TutorialStep.Finished);
        PlayerPrefs.SetInt("TutorialFinished", 1);
        AdsManager.Instance.OnFinishTutorial();
    }

    private void SetStep(TutorialStep step)
    {
        currentStep = step;
        ShowStepHint();
        AnalyticsManager.Instance.SendEvent(stepEvents[step]);
    }

    private void ShowStepHint()
    {
        for (int i = 0; i < stepsGO.Count; i++)
        {
            stepsGO[i].SetActive(i == (int)currentStep);
        }
    }
}
