/*
 * Drops timed bonus boxes onto the game map, or in simple mode shows round boosters in their
 * place. A countdown runs in Update on unscaled time, and only Init, StartTimer's callers or
 * OnUpgradesPrestige start it. When it runs out, a drop is pending until SpawnBox succeeds, which
 * needs an available rewarded video and, outside simple mode, a free map cell. SpawnBox builds the
 * candidates from the boxPrefabs pool, which AddBox, RemoveBox and SimpleVersionInit edit, then
 * places a box through DoSpawn or hands a booster to the round booster manager. Simple mode first
 * takes boosters in a fixed order kept in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameEvents
{
	public class BoxesSpawner : MonoBehaviour
	{
		/// <summary>
		/// Bounds in seconds for the normal-mode countdown; StartTimer draws a float between them,
		/// for example somewhere from 90 to 120 s with the defaults.
		/// </summary>
		public float SpawnBoxMinSec = 90f;

		public float SpawnBoxMaxSec = 120f;

		/// <summary>
		/// Fixed countdown length in seconds used instead of the random range when simple mode is
		/// enabled.
		/// </summary>
		public float SimpleVersionRoundBoostersFrequency = 40f;

		/// <summary>
		/// Passed to ShowBooster as the booster duration argument.
		/// </summary>
		public int SimpleVersionRoundBoostersDuration = 45;

		/// <summary>
		/// These three flags decide which boxes SimpleVersionInit adds to the pool and which
		/// entries GetRoundBoosterFromSequence may return.
		/// </summary>
		public bool SpeedRoundBoosterEnable;

		public bool CoinsRoundBoosterEnable;

		public bool MagnetRoundBoosterEnable;

		[SerializeField]
		private GameEvent magnetBox;

		[SerializeField]
		private GameEvent coinsBox;

		[SerializeField]
		private GameEvent speedBoostBox;

		/// <summary>
		/// Pool of spawnable boxes; SpawnBox looks up at most one entry per event type, so a
		/// duplicate entry does not raise that type's chance.
		/// </summary>
		[SerializeField]
		private List<GameEvent> boxPrefabs;

		[SerializeField]
		private Tickets.MagnetMerge magnetMerge;

		[SerializeField]
		private RoundBooster.RoundBoosterHandler roundBoosterHandler;

		/// <summary>
		/// Rebuilt from scratch on every SpawnBox call.
		/// </summary>
		private List<GameEvent> availableBoxesList;

		/// <summary>
		/// Countdown state: activated means timer is ticking, and allowDropBox means the countdown
		/// ended and a drop is waiting to succeed.
		/// </summary>
		private bool activated;

		private float timer;

		private bool allowDropBox;

		private void Start()
		{
			// Delays are in seconds, so the countdown can start at 3 s and the simple-mode boxes
			// join the pool at 6 s, after any countdown started.
			Invoke(nameof(Init), 3);
			Invoke(nameof(SimpleVersionInit), 6);
		}

		private void Init()
		{
			// A new player (third minion or lower, no gold and no stars) never gets the countdown
			// from Init and must wait for StartTimer or OnUpgradesPrestige.
			if (MinionsManager.Instance.LastUnlockedMinion > 2)
			{
				StartTimer();
				return;
			}

			if (GameManager.Instance.TotalGold > 0 || GameManager.Instance.TotalStars > 0)
			{
				StartTimer();
			}
		}

		private void SimpleVersionInit()
		{
			// Adds only the enabled boosters and skips ones already present, so repeated calls do
			// not duplicate entries.
			if (Configuration.SimpleVersion.Instance.Enabled)
			{
				if (!boxPrefabs.Contains(coinsBox) && CoinsRoundBoosterEnable) boxPrefabs.Add(coinsBox);
				if (!boxPrefabs.Contains(magnetBox) && MagnetRoundBoosterEnable) boxPrefabs.Add(magnetBox);
				if (!boxPrefabs.Contains(speedBoostBox) && SpeedRoundBoosterEnable) boxPrefabs.Add(speedBoostBox);
			}
		}

		public void AddBox(EventType ev)
		{
			if (boxPrefabs == null)
			{
				boxPrefabs = new List<GameEvent>();
			}

			switch (ev)
			{
			case EventType.CoinsBox:
				// No duplicate check here, unlike SimpleVersionInit.
				boxPrefabs.Add(coinsBox);
				break;

			case EventType.MagnetBox:
				boxPrefabs.Add(magnetBox);
				break;

			case EventType.SpeedBoostBox:
				boxPrefabs.Add(speedBoostBox);
				break;
			}
		}

		public void RemoveBox(EventType ev)
		{
			if (boxPrefabs == null)
			{
				boxPrefabs = new List<GameEvent>();
			}

			for (var i = 0; i < boxPrefabs.Count; i++)
			{
				if (boxPrefabs[i].EventType == ev)
				{
					// Decrementing i after RemoveAt makes the loop re-check the element that just
					// moved into slot i, so consecutive matches are all removed.
					boxPrefabs.RemoveAt(i--);
				}
			}
		}

		public bool Contains(EventType ev)
		{
			if (boxPrefabs == null)
			{
				return false;
			}

			for (var i = 0; i < boxPrefabs.Count; i++)
			{
				if (boxPrefabs[i].EventType == ev)
				{
					return true;
				}
			}

			return false;
		}

		public void StartTimer()
		{
			// Simple mode uses the fixed frequency; otherwise Random.Range picks a float in the
			// min–max range.
			timer = Configuration.SimpleVersion.Instance.Enabled ? SimpleVersionRoundBoostersFrequency : UnityEngine.Random.Range(SpawnBoxMinSec, SpawnBoxMaxSec);
			activated = true;
		}

		private void Update()
		{
			if (activated)
			{
				if (timer > 0)
				{
					// Unscaled time keeps the countdown at real-time speed even while the speed
					// booster or a pause changes Time.timeScale.
					timer -= Time.unscaledDeltaTime;
				}
				else
				{
					// Ending the countdown makes the drop pending; it stays pending across frames
					// until SpawnBox clears allowDropBox.
					activated = false;
					allowDropBox = true;
				}
			}

			if (allowDropBox)
			{
				// Simple mode spawns no box on the map, so it skips the free cell check.
				if (Configuration.SimpleVersion.Instance.Enabled) SpawnBox();
				else if (Map.Instance.IsFreeCellAvailable()) SpawnBox();
			}
		}

		private void SpawnBox()
		{
			// Returning here leaves allowDropBox true, so Update calls SpawnBox again next frame
			// until a video is available.
			if (!AdsManager.Instance.IsVideoAvailable())
				return;

			allowDropBox = false;
			GameObject boxPrefabToDrop;
			// Magnet is offered only while no magnet merge is running, and the speed box only at
			// normal time scale, so two speed effects are not stacked.
			var isMagnetAvailable = !magnetMerge.IsActivated();
			var isTimeNormal = Time.timeScale == 1f;

			availableBoxesList = new List<GameEvent>();
			if (isMagnetAvailable)
			{
				var magnetBoxEvent = GetBox(EventType.MagnetBox);
				if (magnetBoxEvent != null)
					availableBoxesList.Add(magnetBoxEvent);
			}

			var coinsBoxEvent = GetBox(EventType.CoinsBox);
			if (coinsBoxEvent != null)
				availableBoxesList.Add(coinsBoxEvent);
			
			if (isTimeNormal)
			{
				var speedBoxEvent = GetBox(EventType.SpeedBoostBox);
				// Adds the serialized speedBoostBox reference after confirming the pool holds a
				// SpeedBoostBox entry.
				if (speedBoxEvent != null)
					availableBoxesList.Add(speedBoostBox);
			}

			if (availableBoxesList.Count > 0)
			{
				// Seeds from the hash of the current game time text; Next(0, Count) returns 0 to
				// Count-1, for example 0, 1 or 2 with three candidates.
				System.Random rnd = new System.Random(Time.time.ToString().GetHashCode());
				var randIndex = rnd.Next(0, availableBoxesList.Count);
				boxPrefabToDrop = availableBoxesList[randIndex].gameObject;
			}
			else
			{
				// allowDropBox is already false here, so a 2 s countdown makes the drop pending
				// again and Update retries it with its own checks.
				timer = 2f;
				activated = true;
				return;
			}
			if (boxPrefabToDrop != null)
			{
				if (Configuration.SimpleVersion.Instance.Enabled)
				{
					// In simple mode the fixed sequence wins; the random pick is used only once
					// the sequence returns null.
					var boosterInQueue = GetRoundBoosterFromSequence();
					if (boosterInQueue != null)
					{
						ShowRoundBooster(boosterInQueue);
					}
					else
					{
						ShowRoundBooster(boxPrefabToDrop);
					}
				}
				else
				{
					DoSpawn(boxPrefabToDrop);
				}
			}
		}

		public GameObject GetRoundBoosterFromSequence()
		{
			// Stored step 0, 1 or 2 picks an order of preference: speed, coins, magnet; then
			// coins, magnet, speed; then magnet, speed, coins. Any other value, including 3 after
			// the third pick, falls to default and returns null, so the random choice is used from
			// then on. The counter persists across sessions. Example: step 0 with speed disabled
			// and coins enabled returns coins and stores 1.
			var numberOfLastDrop = PlayerPrefs.GetInt("RoundBoosterNumber");

			switch (numberOfLastDrop)
			{
				case 0:
					if (SpeedRoundBoosterEnable)
					{
						IncreaseRoundBoosterNumber(numberOfLastDrop);
						return speedBoostBox.gameObject;
					}
					else if (CoinsRoundBoosterEnable)
					{
						IncreaseRoundBoosterNumber(numberOfLastDrop);
						return coinsBox.gameObject;
					}
					else if (MagnetRoundBoosterEnable && !magnetMerge.IsActivated())
					{
						IncreaseRoundBoosterNumber(numberOfLastDrop);
						return magnetBox.gameObject;
					}
					break;
				case 1:
					if (CoinsRoundBoosterEnable)
					{
						IncreaseRoundBoosterNumber(numberOfLastDrop);
						return coinsBox.gameObject;
					}
					else if (MagnetRoundBoosterEnable && !magnetMerge.IsActivated())
					{
						IncreaseRoundBoosterNumber(numberOfLastDrop);
						return magnetBox.gameObject;
					}
					else if (SpeedRoundBoosterEnable)
					{
						IncreaseRoundBoosterNumber(numberOfLastDrop);
						return speedBoostBox.gameObject;
					}
					break;
				case 2:
					if (MagnetRoundBoosterEnable && !magnetMerge.IsActivated())
					{
						IncreaseRoundBoosterNumber(numberOfLastDrop);
						return magnetBox.gameObject;
					}
					else if (SpeedRoundBoosterEnable)
					{
						IncreaseRoundBoosterNumber(numberOfLastDrop);
						return speedBoostBox.gameObject;
					}
					else if (CoinsRoundBoosterEnable)
					{
						IncreaseRoundBoosterNumber(numberOfLastDrop);
						return coinsBox.gameObject;
					}
					break;
				default:
					break;
			}

			return null;
		}

		private void IncreaseRoundBoosterNumber(int number)
		{
			number++;
			// Stores the case value plus one, whichever booster that case returned.
			PlayerPrefs.SetInt("RoundBoosterNumber", number);
		}

		private void DoSpawn(GameObject boxPrefabToDrop)
		{
			var cellTransform = Map.Instance.GetRndFreeCellTransform();
			// The cell is flagged occupied before the box is created.
			cellTransform.GetComponent<Cell>().IsEmpty = false;
			if (cellTransform.GetComponent<Cell>().IsReallyEmpty())
			{
				var newBox = Instantiate(boxPrefabToDrop);
				// Parenting comes before SetBoxPosition so the anchored position and scale are
				// relative to the cell.
				newBox.transform.SetParent(cellTransform);
				SoundManager.Instance.PlaySound(Sounds.DropEventBox);

				SetBoxPosition(newBox);

				// Index 1 puts the box second among the cell's children.
				newBox.transform.SetSiblingIndex(1);
				// Starts the box's expiry countdown and the cell glow.
				newBox.GetComponent<DestroyBoxSlider>().StartTimer();

				switch (newBox.GetComponent<GameEvent>().EventType)
				{
					case EventType.CoinsBox:
						AnalyticsManager.Instance.SendEvent(AnalyticsEvent.CoinBoxDrop);
						break;

					case EventType.MagnetBox:
						AnalyticsManager.Instance.SendEvent(AnalyticsEvent.MagnetBoxDrop);
						break;

					case EventType.SpeedBoostBox:
						AnalyticsManager.Instance.SendEvent(AnalyticsEvent.FasterWeaponSpawnDrop);
						break;
				}
			}
		}

		public void SetBoxPosition(GameObject box)
		{
			if (Configuration.SimpleVersion.Instance.Enabled)
			{
				if (box != null)
				{
					box.GetComponent<Animator>().enabled = false;
				}

				// Device types other than phone or tablet keep the prefab's default position and
				// scale.
				if (MapSettings.Instance.DeviceType == DeviceType.Phone || MapSettings.Instance.DeviceType == DeviceType.iPhone)
				{
					box.GetComponent<RectTransform>().anchoredPosition = new Vector2(62.264f, -56f);
					box.transform.localScale = Vector3.one;
				}
				else
				if (MapSettings.Instance.DeviceType == DeviceType.Tablet || MapSettings.Instance.DeviceType == DeviceType.iPad)
				{
					box.GetComponent<RectTransform>().anchoredPosition = new Vector2(52f, -50f);
					box.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
				}
			}
			else if (!Configuration.SimpleVersion.Instance.Enabled)
			{
				if (MapSettings.Instance.DeviceType == DeviceType.Phone || MapSettings.Instance.DeviceType == DeviceType.iPhone)
				{
					box.GetComponent<RectTransform>().anchoredPosition = new Vector2(65f, -65f);
					box.transform.localScale = Vector3.one;
					// Only normal-mode phone boxes get the wiggle animation; tablets in either
					// mode and all simple-mode boxes have their Animator disabled.
					box.GetComponent<Animator>().SetTrigger("Wiggle");
				}
				else
				if (MapSettings.Instance.DeviceType == DeviceType.Tablet || MapSettings.Instance.DeviceType == DeviceType.iPad)
				{
					box.GetComponent<RectTransform>().anchoredPosition = new Vector2(55f, -65f);
					box.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
					if (box != null)
					{
						box.GetComponent<Animator>().enabled = false;
					}
				}
			}
		}

		private void ShowRoundBooster(GameObject boxPrefabToDrop)
		{
			// Each booster is shown for 10 (second argument) and
			// SimpleVersionRoundBoostersDuration, with StartTimer passed as the last callback; in
			// simple mode nothing else in SpawnBox restarts the countdown.
			print("ShowRoundBooster: " + boxPrefabToDrop.GetComponent<GameEvent>().EventType);
			switch (boxPrefabToDrop.GetComponent<GameEvent>().EventType)
			{
				case EventType.MagnetBox:
					RoundBooster.RoundBoosterManager.Instance.ShowBooster(RoundBooster.BoosterType.Magnet, 10f, SimpleVersionRoundBoostersDuration, "MAGNET", roundBoosterHandler.StartMagnet, roundBoosterHandler.StopMagnet, StartTimer);
					break;
				case EventType.SpeedBoostBox:
					RoundBooster.RoundBoosterManager.Instance.ShowBooster(RoundBooster.BoosterType.SpeedUp, 10f, SimpleVersionRoundBoostersDuration, "SPEED X2", roundBoosterHandler.StartSpeedUp, roundBoosterHandler.StopSpeedUp, StartTimer);
					break;
				case EventType.CoinsBox:
					RoundBooster.RoundBoosterManager.Instance.ShowBooster(RoundBooster.BoosterType.Coins, 10f, SimpleVersionRoundBoostersDuration, "COINS", roundBoosterHandler.StartCoins, roundBoosterHandler.StopCoins, StartTimer);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Returns the first pool entry of that type, or null when absent.
		/// </summary>
		private GameEvent GetBox(EventType ev)
		{
			for (var i = 0; i < boxPrefabs.Count; i++)
			{
				if (boxPrefabs[i].EventType == ev)
				{
					return boxPrefabs[i];
				}
			}

			return null;
		}

		/// <summary>
		/// Cancels any pending drop and restarts the countdown from full length.
		/// </summary>
		public void OnUpgradesPrestige()
		{
			allowDropBox = false;
			StartTimer();
		}

		[ContextMenu(nameof(Test_DecreaseTimer))]
		public void Test_DecreaseTimer()
		{
			// Only shortens a countdown already running; it does not set activated.
			timer = 3;
		}

		/// <summary>
		/// Debug drop of whatever prefab sits first in the pool, skipping the ad check, random
		/// choice and analytics.
		/// </summary>
		public void Test_DropDiscoBomb()
		{
			if (Map.Instance.GetRndFreeCellTransform() != null)
			{
				allowDropBox = false;

				GameObject boxPrefabToDrop = boxPrefabs[0].gameObject;

				var cellTransform = Map.Instance.GetRndFreeCellTransform();
				cellTransform.GetComponent<Cell>().IsEmpty = false;
				if (cellTransform.GetComponent<Cell>().IsReallyEmpty())
				{
					var newBox = Instantiate(boxPrefabToDrop);
					newBox.transform.SetParent(cellTransform);
					SoundManager.Instance.PlaySound(Sounds.DropEventBox);

					SetBoxPosition(newBox);

					newBox.transform.SetSiblingIndex(1);
					newBox.GetComponent<DestroyBoxSlider>().StartTimer();
				}
			}
		}

		public void Test_DropMagnetBox()
		{
			if (Map.Instance.GetRndFreeCellTransform() != null)
			{
				allowDropBox = false;

				GameObject boxPrefabToDrop = boxPrefabs[1].gameObject;

				var cellTransform = Map.Instance.GetRndFreeCellTransform();
				cellTransform.GetComponent<Cell>().IsEmpty = false;
				if (cellTransform.GetComponent<Cell>().IsReallyEmpty())
				{
					var newBox = Instantiate(boxPrefabToDrop);
					newBox.transform.SetParent(cellTransform);
					SoundManager.Instance.PlaySound(Sounds.DropEventBox);

					SetBoxPosition(newBox);

					newBox.transform.SetSiblingIndex(1);
					newBox.GetComponent<DestroyBoxSlider>().StartTimer();
				}
			}
		}

		public void Test_DropCoinsBox()
		{
			if (Map.Instance.GetRndFreeCellTransform() != null)
			{
				allowDropBox = false;

				GameObject boxPrefabToDrop = boxPrefabs[2].gameObject;

				var cellTransform = Map.Instance.GetRndFreeCellTransform();
				cellTransform.GetComponent<Cell>().IsEmpty = false;
				if (cellTransform.GetComponent<Cell>().IsReallyEmpty())
				{
					var newBox = Instantiate(boxPrefabToDrop);
					newBox.transform.SetParent(cellTransform);
					SoundManager.Instance.PlaySound(Sounds.DropEventBox);

					SetBoxPosition(newBox);

					newBox.transform.SetSiblingIndex(1);
					newBox.GetComponent<DestroyBoxSlider>().StartTimer();
				}
			}
		}

		public void Test_DropX2TimeBox()
		{
			if (Map.Instance.GetRndFreeCellTransform() != null)
			{
				allowDropBox = false;

				// Always uses the speed box and applies the normal-mode phone and tablet placement
				// inline, whatever simple mode says.
				GameObject boxPrefabToDrop = speedBoostBox.gameObject;

				var cellTransform = Map.Instance.GetRndFreeCellTransform();
				cellTransform.GetComponent<Cell>().IsEmpty = false;
				if (cellTransform.GetComponent<Cell>().IsReallyEmpty())
				{
					var newBox = Instantiate(boxPrefabToDrop);
					newBox.transform.SetParent(cellTransform);
					SoundManager.Instance.PlaySound(Sounds.DropEventBox);

					if (MapSettings.Instance.DeviceType == DeviceType.Phone || MapSettings.Instance.DeviceType == DeviceType.iPhone)
					{
						newBox.GetComponent<RectTransform>().anchoredPosition = new Vector2(65f, -65f);
						newBox.transform.localScale = Vector3.one;
						newBox.GetComponent<Animator>().SetTrigger("Wiggle");
					}
					else
					if (MapSettings.Instance.DeviceType == DeviceType.Tablet || MapSettings.Instance.DeviceType == DeviceType.iPad)
					{
						newBox.GetComponent<RectTransform>().anchoredPosition = new Vector2(55f, -65f);
						newBox.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
						if (newBox != null)
						{
							newBox.GetComponent<Animator>().enabled = false;
						}
					}

					newBox.transform.SetSiblingIndex(1);
					newBox.GetComponent<DestroyBoxSlider>().StartTimer();
				}
			}
		}

		[ContextMenu("DropAnyBox")]
		public void Test_DropAnyBox()
		{
			// Ends a running countdown on the next Update; has no effect while activated is false.
			timer = 0;
		}

		public void Test_ShowRoundMagnet()
		{
			RoundBooster.RoundBoosterManager.Instance.ShowBooster(RoundBooster.BoosterType.Magnet, 10f, SimpleVersionRoundBoostersDuration, "MAGNET", roundBoosterHandler.StartMagnet, roundBoosterHandler.StopMagnet, StartTimer);
		}

		public void Test_ShowRoundSpeed()
		{
			RoundBooster.RoundBoosterManager.Instance.ShowBooster(RoundBooster.BoosterType.SpeedUp, 10f, SimpleVersionRoundBoostersDuration, "SPEED X2", roundBoosterHandler.StartSpeedUp, roundBoosterHandler.StopSpeedUp, StartTimer);
		}

		[ContextMenu(nameof(Test_ShowRoundCoins))]
		public void Test_ShowRoundCoins()
		{
			RoundBooster.RoundBoosterManager.Instance.ShowBooster(RoundBooster.BoosterType.Coins, 10f, SimpleVersionRoundBoostersDuration, "COINS", roundBoosterHandler.StartCoins, roundBoosterHandler.StopCoins, StartTimer);
		}
	}
}
