/*
 * Drops crates onto free map cells, sometimes with a second crate and a bonus gem. SpawnCrate
 * picks a cell, marks it occupied, sets the crate's minion index from the BetterBoxes upgrade
 * level and tweens the crate down. The cell is fixed at 1 or 2 during two tutorial steps and
 * random otherwise. A coroutine then checks 0.1 s later whether DoubleBox allows a second crate.
 * FillEmptyCells spawns minions into free cells one by one, and only once the tutorial is
 * finished. Start caches the MoreGems upgrade component that SpawnCrate uses, so spawning needs
 * Start to have run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Upgrades;
using Upgrades.For_Gems;

public class CratesManager : SingletonBehaviour<CratesManager>
{
	public GameObject CratePrefab;
	public GameObject FusionPrefab;
	public GameObject ShadowPrefab;
	public Sprite BoxFromShopSpr;
	public MinionsCollection.ItemsCollection ItemsCollection;
	ExtraTierBox extraTierBox;
	MoreGems moreGems;

	private void Start()
	{
		PlayerPrefs.SetInt("FirstStart", 1);
		// Each Upgrades element is looked up by its BoostNames position, so the element at that
		// position must carry the matching component or the cached field is null.
		extraTierBox = UpgradesManager.Instance.Upgrades[(int)BoostNames.ExtraTierBox].GetComponent<ExtraTierBox>();
		moreGems = UpgradesManager.Instance.Upgrades[(int)BoostNames.MoreGems].GetComponent<MoreGems>();
	}

	[ContextMenu("SpawnCrate")]
	public void SpawnCrate(int minionIndex, bool boughtFromShop = false)
	{
		// Returns before instantiating anything when no cell is both flagged empty and really
		// empty.
		if (!Map.Instance.IsFreeCellAvailable()) return;

		GameObject crate = Instantiate(CratePrefab);

		Transform rndFreeSpot = null;
		// The two tutorial steps place crates on fixed cells 1 and 2; every other step uses a
		// random free cell.
		if (TutorialManager.Instance.currentStep == TutorialStep.TapToOpenCrates)
			rndFreeSpot = Map.Instance.Cells[1].transform;
		else if (TutorialManager.Instance.currentStep == TutorialStep.LetsDoItAgain)
			rndFreeSpot = Map.Instance.Cells[2].transform;
		else
			rndFreeSpot = Map.Instance.GetRndFreeCellTransform();

		if (RescinsManager.Instance.DisplayShadowOnCells)
		{
			GameObject shadow = Instantiate(ShadowPrefab);
			shadow.transform.SetParent(rndFreeSpot);
			shadow.transform.localScale = Vector3.one;
			shadow.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.6f, -16.5f);
			Destroy(shadow, 0.5f);
		}

		crate.transform.SetParent(rndFreeSpot);
		// Flagging the cell occupied at once keeps the delayed second box from choosing this same
		// cell.
		rndFreeSpot.GetComponent<Cell>().IsEmpty = false;
		// The crate starts 60 units above the cell centre, and DOAnchorPosY below drops it to 0
		// over 0.5 s.
		crate.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 60);
		crate.transform.localScale = new Vector3(MapSettings.Instance.GetCrateScale(LevelSystem.Instance.CurrentLevel),
												MapSettings.Instance.GetCrateScale(LevelSystem.Instance.CurrentLevel), 1.0f);

		// The minionIndex argument is overwritten here, so the crate's index equals the
		// BetterBoxes upgrade level; at level 2 it gets MinionIndex 2 whatever the caller passed.
		minionIndex = UpgradesManager.Instance.Upgrades[(int)BoostNames.BetterBoxes].CurrentLevel;
		crate.GetComponent<Crate>().MinionIndex = minionIndex;

		crate.GetComponent<RectTransform>().DOAnchorPosY(0, 0.5f);

		SoundManager.Instance.PlaySound(Sounds.DropBox);
		AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Drop_Box);

		StartCoroutine(SpawnSecondBoxIfAvailable(minionIndex));

		// When MoreGems allows it, a gem shows on the same cell for 1.2 s and exactly 1 gem is
		// added.
		if (moreGems.CanSpawnRandomGem())
		{
			GameObject gem = Instantiate(moreGems.GemPrefab);
			gem.transform.SetParent(rndFreeSpot);

			gem.GetComponent<RectTransform>().anchoredPosition = new Vector3(50, 75);

			gem.GetComponent<CoinsProduce>().DisplayProduceCoins("1");
			GameManager.Instance.AddGems(1);
			Destroy(gem, 1.2f);
		}
	}

	/// <summary>
	/// Repeats the crate drop on another random free cell, but only after the tutorial is finished
	/// and when DoubledBoxes permits; this crate lands at y 20 and plays no drop sound.
	/// </summary>
	IEnumerator SpawnSecondBoxIfAvailable(int minionIndex)
	{
		print("SpawnSecondBoxIfAvailable");
		yield return new WaitForSeconds(0.1f);

		if (Map.Instance.IsFreeCellAvailable() && TutorialManager.Instance.currentStep == TutorialStep.Finished &&
			UpgradesManager.Instance.Upgrades[(int)BoostNames.DoubleBox].GetComponent<DoubledBoxes>().CanSpawnDoubleBox())
		{
			GameObject crate = Instantiate(CratePrefab);

			Transform rndFreeSpot = null;
			rndFreeSpot = Map.Instance.GetRndFreeCellTransform();

			if (RescinsManager.Instance.DisplayShadowOnCells)
			{
				GameObject shadow = Instantiate(ShadowPrefab);
				shadow.transform.SetParent(rndFreeSpot);
				shadow.transform.localScale = Vector3.one;
				shadow.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.6f, -16.5f);
				Destroy(shadow, 0.5f);
			}

			crate.transform.SetParent(rndFreeSpot);
			rndFreeSpot.GetComponent<Cell>().IsEmpty = false;
			crate.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 60);
			crate.transform.localScale = new Vector3(MapSettings.Instance.GetCrateScale(LevelSystem.Instance.CurrentLevel),
													MapSettings.Instance.GetCrateScale(LevelSystem.Instance.CurrentLevel), 1.0f);

			minionIndex = UpgradesManager.Instance.Upgrades[(int)BoostNames.BetterBoxes].CurrentLevel;
			crate.GetComponent<Crate>().MinionIndex = minionIndex;

			crate.GetComponent<RectTransform>().DOAnchorPosY(20, 0.5f);

			AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Drop_Box);
		}
	}

	public void FillEmptyCells()
	{
		if (TutorialManager.Instance.currentStep == TutorialStep.Finished)
		{
			StartCoroutine(FillEmptyCellsOnStartCoroutine());
		}
	}

	/// <summary>
	/// For each cell still flagged empty, spawns one minion with 0.3 s between spawns; the minion
	/// goes to a random free cell rather than necessarily cell i.
	/// </summary>
	IEnumerator FillEmptyCellsOnStartCoroutine()
	{
		yield return new WaitForSeconds(1);

		for (int i = 0; i < Map.Instance.Cells.Count; i++)
		{
			if (Map.Instance.Cells[i].IsEmpty)
			{
				// Here the index comes from BetterBoxes.GetMinionIndex, not from the upgrade level
				// as in crate spawning.
				int MinionIndex = UpgradesManager.Instance.Upgrades[(int)BoostNames.BetterBoxes].GetComponent<BetterBoxes>().GetMinionIndex();

				MinionsManager.Instance.SpawnMinionExecute(Map.Instance.GetRndFreeCellTransform().GetComponent<Cell>(), null, MinionIndex, 0.25f, false);

				yield return new WaitForSeconds(0.3f);
			}
		}
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.B))
		{
			// The 0 argument has no effect because SpawnCrate replaces it.
			SpawnCrate(0, false);
		}
	}
}
