using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the player's progress towards each achievement and opens the unlocked panel when a goal
/// is reached. AchievementsLst holds one entry per AchievementsEnum value, in the enum's order.
/// </summary>
public class Achievements : SingletonBehaviour<Achievements>
{
    [System.Serializable]
    public class Achievement
    {
        public string DescriptionStart;
        public int Goal;
        /// <summary>
        /// Follows the goal in the description, e.g. "minions"; a reskin replaces it.
        /// </summary>
        public string DescriptionEnd;
    }

    public List<Achievement> AchievementsLst;

    [SerializeField]
    private GameObject unlockedPanel;

    [SerializeField]
    private Text unlockedDescriptionText;

    /// <summary>
    /// Progress is kept under "Achievement_" plus the enum name, so it survives restarts. Counting
    /// goes on past the goal, but the panel opens only on the step that reaches it.
    /// </summary>
    public void Increase(AchievementsEnum achievement)
    {
        string key = "Achievement_" + achievement;
        int progress = PlayerPrefs.GetInt(key) + 1;
        PlayerPrefs.SetInt(key, progress);

        Achievement item = AchievementsLst[(int)achievement];
        if (progress == item.Goal)
        {
            SoundManager.Instance.PlaySound(Sounds.AchievementUnlocked);
            unlockedDescriptionText.text = item.DescriptionStart + " " + item.Goal + " " + item.DescriptionEnd;
            unlockedPanel.SetActive(true);
        }
    }
}
