using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The top bar counters, and the panels that full-screen effects wait for. GameManager pushes the
/// totals on every change; panels lists every panel an effect must not open over.
/// </summary>
public class UIManager : SingletonBehaviour<UIManager>
{
    /// <summary>
    /// The gems counter, the target of flying gems.
    /// </summary>
    public GameObject TotalGemsGO;

    [SerializeField] private Text totalCoinsText;
    [SerializeField] private Text totalGemsText;
    [SerializeField] private Text coinsSecText;
    [SerializeField] private List<GameObject> panels;

    private void Start()
    {
        DisplayTotalCoins(GameManager.Instance.TotalCoins);
        DisplayTotalGems(GameManager.Instance.TotalGems);
    }

    private void Update()
    {
        // GameManager.AddCoinsSec tells no one, so the coins per second label follows it here.
        coinsSecText.text = Utilities.NiceCurrencyFormat(GameManager.Instance.CoinsSec, 2) + "/s";
    }

    /// <summary>
    /// Runs on every AddCoins, which each minion calls every 2 s, so it only sets the text.
    /// </summary>
    public void DisplayTotalCoins(double total)
    {
        totalCoinsText.text = Utilities.NiceCurrencyFormat(total, 2);
    }

    public void DisplayTotalGems(double total)
    {
        totalGemsText.text = Utilities.NiceCurrencyFormat(total);
    }

    public bool AllPanelsClosed()
    {
        for (int i = 0; i < panels.Count; i++)
        {
            if (panels[i].activeSelf)
            {
                return false;
            }
        }
        return true;
    }
}
