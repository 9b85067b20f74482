/*
 * After a 1-second delay, spawns a star every 0.5 seconds at a random offset within plus or minus
 * rangeX and rangeY. Each star scales up to 2 and then down to 0.5 with DOTween, and is destroyed
 * after 0.5 seconds.
 */
using DG.Tweening;
using UnityEngine;

public class ShiningStars : MonoBehaviour
{
	[SerializeField]
	private GameObject starPrefab;

	[SerializeField]
	private Transform parent;

	[Space(10f)]
	[SerializeField]
	private float rangeX;

	[SerializeField]
	private float rangeY;

	public void StartShining()
	{
		InvokeRepeating("SpawnStar", 1f, 0.5f);
	}

	private void SpawnStar()
	{
		GameObject star = Object.Instantiate(starPrefab);
		star.transform.SetParent(parent);
		star.GetComponent<RectTransform>().anchoredPosition = new Vector2(Random.Range(-rangeX, rangeX), Random.Range(-rangeY, rangeY));
		star.SetActive(true);
		star.transform.DOScale(2f, 0.25f).OnComplete(delegate
		{
			star.transform.DOScale(0.5f, 0.25f);
		});
		Object.Destroy(star, 0.5f);
	}

	public void StopShining()
	{
		CancelInvoke("SpawnStar");
	}
}
