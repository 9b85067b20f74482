/*
 * Plays a trail of pooled UI sprites along a jittered line between two local points. playEffect
 * builds the point list, then starts a coroutine that handles each point in turn. For every point
 * it takes an orange dot and a yellow dot, and a star on every tenth point, from per-name pools,
 * and animates each with a DOTween sequence. The last callback of each sequence deactivates the
 * object and puts it back in its pool. Start fills the pools under child transforms named star,
 * orange and yellow; when a pool is empty, a new object is created instead.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ParticleEff : MonoBehaviour
{
	private void Start()
	{
		this.initPool();
	}

	public void playEffect(Vector3 startPoint, Vector3 endPoint, float time)
	{
		base.StartCoroutine(this.spwanParticle(this.findLinePoints(startPoint, endPoint), time));
		base.StartCoroutine(this.OrderCoroutine());
	}

	private IEnumerator OrderCoroutine()
	{
		// Later siblings draw on top in Unity UI, so index 20 lifts this effect above earlier
		// siblings.
		base.transform.SetSiblingIndex(20);
		yield return new WaitForSeconds(0.5f);
	}

	private IEnumerator spwanParticle(List<Vector2> linePoints, float totalDuration)
	{
		float waitPerLoop = 0.01f;
		// Example: a duration of 0.5 with 0.01 s waits gives 50 iterations. About 58 points then
		// give ceil(58 / 50) = 2, so the coroutine yields after every second point. A duration of
		// zero makes the divisor 0 and the modulo below throws.
		float totalIterationsCanPerform = totalDuration / waitPerLoop;
		int noOfParticlesSpwanPerLoop = Mathf.CeilToInt(linePoints.Count / totalIterationsCanPerform);
		for (int i = 0; i < linePoints.Count; i++)
		{
			// One offset is shared by the orange and yellow dot at this point, so the two drift
			// together.
			float x = UnityEngine.Random.Range(-10f, 10f);
			float y = UnityEngine.Random.Range(-20f, 20f);
			Vector3 moveByPos = new Vector3(x, y, 0f);
			this.spwanParticle("orange", this.orangeDot, linePoints[i], moveByPos, totalDuration);
			this.spwanParticle("yellow", this.yellowDot, linePoints[i], moveByPos, totalDuration);
			if (i % 10 == 0)
			{
				this.spwanParticle("star", this.star, linePoints[i], moveByPos, totalDuration);
			}
			if (i % noOfParticlesSpwanPerLoop == 0)
			{
				yield return new WaitForSeconds(waitPerLoop);
			}
		}
	}

	private void spwanParticle(string name, Sprite sp, Vector3 position, Vector3 moveByPos, float time)
	{
		GameObject go = this.GetObject(name);
		go.transform.SetParent(base.transform.Find(name));
		// overrideSprite changes the displayed sprite, and SetNativeSize afterwards sizes the
		// image to that sprite.
		go.transform.GetComponent<Image>().overrideSprite = sp;
		go.transform.localPosition = position;
		go.transform.localScale = Vector3.one;
		go.transform.GetComponent<Image>().SetNativeSize();
		go.SetActive(true);
		Sequence sequence = DOTween.Sequence();
		// Stars start at zero scale and grow to full size over time. The 0.75 s fade runs on its
		// own, outside the sequence.
		if (name == "star")
		{
			go.transform.localScale = Vector3.zero;
			// The zero-length fade to 1 targets full alpha at once, because a pooled object may
			// still be faded out from its last use.
			go.GetComponent<Image>().DOFade(1f, 0f);
			go.GetComponent<Image>().DOFade(0f, 0.75f);
			sequence.Append(go.transform.DOScale(Vector3.one, time));
			sequence.AppendCallback(delegate()
			{
				this.DestroyObjectPool(go, name);
			});
			return;
		}
		// Each dot gets a random final scale between 0.6 and 1.
		float d = UnityEngine.Random.Range(0.6f, 1f);
		go.GetComponent<Image>().DOFade(1f, 0f);
		go.GetComponent<Image>().DOFade(0f, 0.75f);
		// The dot moves by moveByPos while scaling to d over time, then snaps to zero scale in
		// 0.01 s before it goes back to the pool.
		sequence.Append(go.transform.DOLocalMove(position + moveByPos, time, false));
		sequence.Join(go.transform.DOScale(new Vector3(d, d, d), time));
		sequence.Append(go.transform.DOScale(Vector3.zero, 0.01f));
		sequence.AppendCallback(delegate()
		{
			this.DestroyObjectPool(go, name);
		});
	}

	private List<Vector2> findLinePoints(Vector2 start, Vector2 end)
	{
		List<Vector2> list = new List<Vector2>();
		float maxT = 1f;
		float t = 0f;
		// A step of about 0.0175 gives roughly 58 points, from t = step up to the first t past 1.
		float step = UnityEngine.Random.Range(0.0165f, 0.0185f);
		while (t <= maxT)
		{
			// t grows before the Lerp, so the first point is not at start. Vector2.Lerp clamps t,
			// so the final point lands at end before its jitter.
			t += step / maxT;
			Vector2 point = Vector2.Lerp(start, end, t);
			float x = UnityEngine.Random.Range(-10f, 10f);
			float y = UnityEngine.Random.Range(-20f, 20f);
			list.Add(point + new Vector2(x, y));
		}
		return list;
	}

	private void initPool()
	{
		// 10 stars and 50 of each dot. If a named child is missing, Find returns null and the
		// objects are not parented under it.
		int starPoolSize = 10;
		for (int i = 0; i < starPoolSize; i++)
		{
			this.poolListForStar.Add(this.createNewObject("star"));
		}
		int dotPoolSize = 50;
		for (int j = 0; j < dotPoolSize; j++)
		{
			this.poolListForOrangeDot.Add(this.createNewObject("orange"));
		}
		for (int k = 0; k < dotPoolSize; k++)
		{
			this.poolListForYellowDot.Add(this.createNewObject("yellow"));
		}
	}

	private GameObject createNewObject(string name)
	{
		GameObject newObject = new GameObject(name, typeof(Image));
		Transform parent = base.transform.Find(name);
		newObject.transform.SetParent(parent);
		newObject.transform.localScale = Vector3.one;
		newObject.transform.GetComponent<Image>().SetNativeSize();
		// Pooled objects stay inactive until spwanParticle switches them on.
		newObject.SetActive(false);
		return newObject;
	}

	/// <summary>
	/// Takes the front object of the matching pool, or makes a new one when that pool is empty. Any
	/// name other than the three kinds returns null.
	/// </summary>
	private GameObject GetObject(string name)
	{
		if (name == "star")
		{
			if (this.poolListForStar.Count > 0)
			{
				GameObject result = this.poolListForStar[0];
				this.poolListForStar.RemoveAt(0);
				return result;
			}
			return this.createNewObject(name);
		}
		else if (name == "orange")
		{
			if (this.poolListForOrangeDot.Count > 0)
			{
				GameObject result = this.poolListForOrangeDot[0];
				this.poolListForOrangeDot.RemoveAt(0);
				return result;
			}
			return this.createNewObject(name);
		}
		else
		{
			if (name != "yellow")
			{
				return null;
			}
			if (this.poolListForYellowDot.Count > 0)
			{
				GameObject result = this.poolListForYellowDot[0];
				this.poolListForYellowDot.RemoveAt(0);
				return result;
			}
			return this.createNewObject(name);
		}
	}

	/// <summary>
	/// Deactivates the object and appends it to its pool rather than destroying it.
	/// </summary>
	private void DestroyObjectPool(GameObject obj, string name)
	{
		if (name == "star")
		{
			this.poolListForStar.Add(obj);
			obj.SetActive(false);
		}
		if (name == "orange")
		{
			this.poolListForOrangeDot.Add(obj);
			obj.SetActive(false);
		}
		if (name == "yellow")
		{
			this.poolListForYellowDot.Add(obj);
			obj.SetActive(false);
		}
	}

	public Sprite star;

	public Sprite orangeDot;

	public Sprite yellowDot;

	/// <summary>
	/// Free objects of each kind: GetObject removes from the front and DestroyObjectPool appends at
	/// the back.
	/// </summary>
	private List<GameObject> poolListForStar = new List<GameObject>();

	private List<GameObject> poolListForOrangeDot = new List<GameObject>();

	private List<GameObject> poolListForYellowDot = new List<GameObject>();
}
