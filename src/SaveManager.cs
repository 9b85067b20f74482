using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Keeps the run across launches: the coins, gems, gold and stars, the highest tier, the level and
/// the weapons on the grid are saved when the app goes to the background or quits, and come back at
/// the next start, the weapons through MinionsManager.LoadMinionsOnStart.
/// </summary>
public class SaveManager : MonoBehaviour
{
    [SerializeField] private GameManager gameManager;
    [SerializeField] private MinionsManager minionsManager;
    [SerializeField] private Levels.LevelsManager levelsManager;

    private void Awake()
    {
        // Restored before any Start, so the shop and the totals set themselves up from them.
        gameManager.TotalCoins = ReadDouble("TotalCoins");
        gameManager.TotalGems = ReadDouble("TotalGems");
        gameManager.TotalGold = PlayerPrefs.GetInt("TotalGold");
        gameManager.TotalStars = PlayerPrefs.GetInt("TotalStars");
        minionsManager.LastUnlockedMinion = PlayerPrefs.GetInt("LastUnlockedMinion");
        levelsManager.SetCurrentLevel(PlayerPrefs.GetInt("Level"));
        levelsManager.SetCurrentPoints(ReadDouble("LevelPoints"));
    }

    private void Start()
    {
        // Saved as "tier:cell" pairs, one a weapon.
        List<int> indexes = new List<int>();
        List<int> cellsIndexes = new List<int>();
        foreach (string pair in PlayerPrefs.GetString("Minions").Split(';'))
        {
            if (pair == "") continue;
            string[] values = pair.Split(':');
            indexes.Add(int.Parse(values[0]));
            cellsIndexes.Add(int.Parse(values[1]));
        }
        minionsManager.LoadMinionsOnStart(indexes, cellsIndexes);
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Save();
        }
    }

    private void OnApplicationQuit()
    {
        Save();
    }

    private void Save()
    {
        PlayerPrefs.SetString("TotalCoins", gameManager.TotalCoins.ToString("R", CultureInfo.InvariantCulture));
        PlayerPrefs.SetString("TotalGems", gameManager.TotalGems.ToString("R", CultureInfo.InvariantCulture));
        PlayerPrefs.SetInt("TotalGold", gameManager.TotalGold);
        PlayerPrefs.SetInt("TotalStars", gameManager.TotalStars);
        PlayerPrefs.SetInt("Level", levelsManager.GetCurrentLevel());
        PlayerPrefs.SetString("LevelPoints", levelsManager.GetCurrentPoints().ToString("R", CultureInfo.InvariantCulture));

        // The grid and the highest tier are kept once the tutorial is finished: an unfinished one
        // starts again, on an empty grid, pins its crates to cells 1 and 2 and waits for its merge
        // to be a new tier.
        if (TutorialManager.Instance.currentStep != TutorialStep.Finished) return;
        PlayerPrefs.SetInt("LastUnlockedMinion", minionsManager.LastUnlockedMinion);
        List<string> minions = new List<string>();
        foreach (Minion minion in FindObjectsOfType<Minion>())
        {
            minions.Add(minion.Index + ":" + minion.GetCell().CellIndex);
        }
        PlayerPrefs.SetString("Minions", string.Join(";", minions));
    }

    private static double ReadDouble(string key)
    {
        string saved = PlayerPrefs.GetString(key);
        return saved == "" ? 0 : double.Parse(saved, CultureInfo.InvariantCulture);
    }
}
