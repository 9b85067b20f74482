/*
 * Drops a box on a random free map cell that opens the rate prompt when clicked, starting 30
 * seconds after AllowToSpawnWithDelay. Update calls Spawn each frame while spawning is allowed and
 * a free cell exists. Spawn skips players who already rated and uses canCheckConnection to limit
 * connectivity checks to one per 5 seconds. It places the box only when a web request succeeds.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RateMeBoxSpawner : MonoBehaviour
{
	[SerializeField]
	private GameObject rateMeBoxPrefab;

	private bool spawnBoxIfFreeCellAvailable;

	private bool canCheckConnection = true;

	public void AllowToSpawnWithDelay()
	{
		Invoke("AllowToSpawn", 30f);
	}

	private void AllowToSpawn()
	{
		spawnBoxIfFreeCellAvailable = true;
	}

	private void Update()
	{
		if (spawnBoxIfFreeCellAvailable && Map.Instance.IsFreeCellAvailable())
		{
			Spawn();
		}
	}

	private void Spawn()
	{
		if (!RateMe.Instance.IsRateButtonPressedBefore() && canCheckConnection)
		{
			// Without this flag, Update would start a new request every frame while one is still
			// pending.
			canCheckConnection = false;
			Invoke("ResetCanCheckConnectionFlag", 5f);
			StartCoroutine(CheckInternetConnection(delegate(bool isConnected)
			{
				if (isConnected)
				{
					spawnBoxIfFreeCellAvailable = false;
					GameObject rateMeBox = UnityEngine.Object.Instantiate(rateMeBoxPrefab);
					Transform rndFreeCellTransform = Map.Instance.GetRndFreeCellTransform();
					if (rndFreeCellTransform != null)
					{
						if (rndFreeCellTransform.GetComponent<Cell>().IsReallyEmpty())
						{
							rateMeBox.transform.SetParent(rndFreeCellTransform);
							rndFreeCellTransform.GetComponent<Cell>().IsEmpty = false;
							rateMeBox.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
							SoundManager.Instance.PlaySound(Sounds.DropBox);
							AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Drop_Box);
							rateMeBox.GetComponent<Button>().onClick.AddListener(GetComponent<RateMe>().DisplayPanel);
							rateMeBox.GetComponent<Animator>().SetTrigger("Bounce");
						}
						else
						{
							Destroy(rateMeBox);
							// The spawn flag was already cleared, so Update no longer retries;
							// this 6-second Invoke of Spawn is what tries again after a cell turns
							// out to be occupied.
							Invoke("Spawn", 6f);
						}
					}
					else
					{
						Destroy(rateMeBox);
						Invoke("Spawn", 6f);
					}
				}
				else
				{
					// Offline, Update polls again, also after a failed placement cleared the flag.
					spawnBoxIfFreeCellAvailable = true;
				}
			}));
		}
	}

	private void ResetCanCheckConnectionFlag()
	{
		canCheckConnection = true;
	}

	private IEnumerator CheckInternetConnection(Action<bool> action)
	{
		WWW www = new WWW("http://google.com");
		yield return www;
		// Any request error, such as having no network, counts as offline.
		if (www.error != null)
		{
			action(false);
		}
		else
		{
			action(true);
		}
	}

	[ContextMenu("TestSpawn")]
	public void TestSpawn()
	{
		Spawn();
	}
}
