/*
 * Drops a scaled-down share box on a random free map cell; clicking it calls
 * OpenSharePanelWithDelay on this object's Share component. AllowToSpawnWithDelay calls
 * AllowToSpawn after 8 seconds, which allows spawning only if featureEnabled is true. Update then
 * calls Spawn each frame while a free cell exists. Spawn allows one connectivity request per 5
 * seconds and places the box only when that request succeeds.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SharingBoxSpawner : MonoBehaviour
{
	[SerializeField]
	private GameObject sharingBoxPrefab;

	private bool spawnBoxIfFreeCellAvailable;

	private bool featureEnabled;

	private bool canCheckConnection = true;

	public void AllowToSpawnWithDelay()
	{
		Invoke("AllowToSpawn", 8f);
	}

	[ContextMenu("AllowToSpawn")]
	private void AllowToSpawn()
	{
		if (featureEnabled)
		{
			spawnBoxIfFreeCellAvailable = true;
		}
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
		if (canCheckConnection)
		{
			canCheckConnection = false;
			Invoke("ResetCanCheckConnectionFlag", 5f);
			StartCoroutine(CheckInternetConnection(delegate(bool isConnected)
			{
				if (isConnected)
				{
					// Because the flag is cleared before placement, a failed placement relies on
					// the 6-second Invoke of Spawn, not on Update, to try again.
					spawnBoxIfFreeCellAvailable = false;
					GameObject sharingBox = UnityEngine.Object.Instantiate(sharingBoxPrefab);
					Transform rndFreeCellTransform = Map.Instance.GetRndFreeCellTransform();
					if (rndFreeCellTransform == null)
					{
						Destroy(sharingBox);
						Invoke("Spawn", 6f);
					}
					else if (!rndFreeCellTransform.GetComponent<Cell>().IsReallyEmpty())
					{
						Destroy(sharingBox);
						Invoke("Spawn", 6f);
					}
					else
					{
						sharingBox.transform.SetParent(rndFreeCellTransform);
						rndFreeCellTransform.GetComponent<Cell>().IsEmpty = false;
						sharingBox.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
						sharingBox.transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);
						SoundManager.Instance.PlaySound(Sounds.DropBox);
						AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Drop_Box);
						// The Share component is looked up on this same GameObject at the moment
						// the box is placed.
						sharingBox.GetComponent<Button>().onClick.AddListener(GetComponent<Share>().OpenSharePanelWithDelay);
						// Each successful drop logs two events: the shared Drop_Box and
						// ShareBoxDrop.
						AnalyticsManager.Instance.SendEvent(AnalyticsEvent.ShareBoxDrop);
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
		if (www.error != null)
		{
			action(false);
		}
		else
		{
			action(true);
		}
	}
}
