/*
 * Holds the player's coin, gem, gold and star totals and refreshes the UI when coins or gems
 * change. Start keeps the screen awake, caps the frame rate at 40 and builds the minion income
 * table.
 */
using UnityEngine;
using Upgrades;

public class GameManager : SingletonBehaviour<GameManager>
{
	public double TotalCoins;
	public double CoinsSec;
	public double TotalGems;
    public int TotalGold;
    public int TotalStars;

	[SerializeField] UpgradesManager upgradesManager;
	
	void Start ()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.targetFrameRate = 40;
		Engine.GameMath.FillList();
	}

	public void AddCoins(double coins)
	{
		TotalCoins += coins;
		UIManager.Instance.DisplayTotalCoins(TotalCoins);

		upgradesManager.ShowExclamationIfEnoughCoins();
	}

	public void AddCoinsSec(double cps)
	{
		// Only half of each added rate is kept, so adding 10 raises CoinsSec by 5.
		CoinsSec += cps / 2;
	}

	public void AddGems(double gems)
	{
		TotalGems += gems;
		UIManager.Instance.DisplayTotalGems(TotalGems);		
	}

	public void ResetCoinsSec()
	{
		CoinsSec = 0;
	}

	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.C))
		{
			print("total coins: " + TotalCoins);
			print("nice format: " + TotalCoins.NiceCurrencyFormat(2));
		}
	}
}
