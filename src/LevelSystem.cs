/*
 * Tracks level progress against per-level point thresholds and runs the animated level-up panel.
 * Points are added to CurrentProgress and compared with the LevelsPoints entry at CurrentLevel.
 * The panel plays its animator triggers in timed stages and accepts a tap or key press to close
 * only after the last stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class LevelSystem : SingletonBehaviour<LevelSystem>
{
	public Image SliderImg;
	public Text LevelText;
	public Text ProgressText;
	/// <summary>
	/// Indexed by CurrentLevel, so it needs an entry for each reachable level or the threshold
	/// lookup throws.
	/// </summary>
	public List<int> LevelsPoints;

    public GameObject LevelUpHUD;
    public Animator StarAnimator;
    
    public Animator TitleAnim;
    public Animator StarAnim;
    public Animator MoreSpaceAnim;
    public Animator TapToContAnim;
    public Text LevelNumberText;

    public int CurrentLevel;
	public int CurrentProgress;

	bool _canClosePanel;

	private void Start()
	{
	}

	void CheckLoadedPointsOnStart()
	{
		if (CurrentProgress >= LevelsPoints[CurrentLevel])
		{
			LevelUp();
		}

		UpdateLevelUI();
		// Invoke finds the method by its name string, so renaming PlayStarBounceAnimation breaks
		// this call.
		Invoke("PlayStarBounceAnimation", 0.5f);
	}

	public void AddProgressPoints(int points)
	{
		CurrentProgress += points;

		// Only the threshold of the current level is checked per call.
		if (CurrentProgress >= LevelsPoints[CurrentLevel])
		{
			LevelUp();
		}
		UpdateLevelUI();
		Invoke("PlayStarBounceAnimation", 0.5f);
	}

	void PlayStarBounceAnimation()
	{
	}

	public void UpdateLevelUI()
	{
	}

	[ContextMenu("LevelUp")]
	void LevelUp()
	{
	}

    IEnumerator LevelUpCoroutine()
    {
        TitleAnim.SetTrigger("Start");
        StarAnim.SetTrigger("Start");

        yield return new WaitForSeconds(1f);

        MoreSpaceAnim.SetTrigger("Start");
        SoundManager.Instance.PlaySound(Sounds.ClosePanel);

        yield return new WaitForSeconds(0.5f);

        TapToContAnim.SetTrigger("Start");
        // Closing is allowed only from here on, 1.5 s after the panel opens.
        _canClosePanel = true;
    }

    public void OnClick_CloseLevelUp()
    {
        if (!_canClosePanel)
            return;

        StartCoroutine(CloseLevelUp());
    }

    IEnumerator CloseLevelUp()
    {
        TapToContAnim.SetTrigger("Back");
        MoreSpaceAnim.SetTrigger("Back");
        StarAnim.SetTrigger("Back");
        TitleAnim.SetTrigger("Back");

        // Cleared before the wait, so taps during the 0.5 s close animation start no second close.
        _canClosePanel = false;
        SoundManager.Instance.PlaySound(Sounds.GotNewMinion);

        yield return new WaitForSeconds(0.5f);

        LevelUpHUD.SetActive(false);
    }

    [ContextMenu("ShowLevelUp")]
    void ShowLevelUpHUD()
    {
        LevelUpHUD.SetActive(true);
        // CurrentLevel is zero-based, so level 0 is shown as 1.
        LevelNumberText.text = (CurrentLevel + 1).ToString();
        StartCoroutine(LevelUpCoroutine());
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.L))
        {
            LevelUp();
        }

        // Once closing is allowed, any key press closes the panel.
        if (Input.anyKeyDown && _canClosePanel)
        {
            OnClick_CloseLevelUp();
        }
    }
}
