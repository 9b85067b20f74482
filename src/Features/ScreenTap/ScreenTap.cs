/*
 * Shows a short tap effect at the pointer on each key or button press while the game is not
 * paused. The effect objects come from a pool of ScreenTapObject clones under the canvas, and
 * Start fills it with ten inactive copies. Update takes an inactive clone, activates and places
 * it, and plays its animation. A coroutine then deactivates the clone 0.15 seconds later so the
 * pool can reuse it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Features.ScreenTap
{
	public class ScreenTap : MonoBehaviour
	{
		[SerializeField]
		private ScreenTapObject tapObj;

		[SerializeField]
		private Transform canvasTransform;

		private List<ScreenTapObject> objects;

		private void Start()
		{
			Initialize(10, tapObj);
		}

		private void Initialize(int count, ScreenTapObject sample)
		{
			objects = new List<ScreenTapObject>();
			for (int i = 0; i < count; i++)
			{
				AddObject(sample);
			}
		}

		private void AddObject(ScreenTapObject sample)
		{
			GameObject clone = Object.Instantiate(sample.gameObject);
			clone.transform.SetParent(canvasTransform);
			clone.name = sample.name;
			objects.Add(clone.GetComponent<ScreenTapObject>());
			clone.SetActive(false);
		}

		private ScreenTapObject GetObject()
		{
			for (int i = 0; i < objects.Count; i++)
			{
				if (!objects[i].gameObject.activeInHierarchy)
				{
					return objects[i];
				}
			}
			// When every pooled object is active, the pool grows by cloning its first entry, and
			// the new clone is returned as the last item.
			AddObject(objects[0]);
			return objects[objects.Count - 1];
		}

		private IEnumerator HideObject(ScreenTapObject obj, float delay)
		{
			yield return new WaitForSeconds(delay);
			obj.gameObject.SetActive(false);
		}

		private void Update()
		{
			if (Input.anyKeyDown && Time.timeScale > 0f)
			{
				ScreenTapObject tap = GetObject();
				tap.gameObject.SetActive(true);
				tap.transform.position = Input.mousePosition;
				tap.PlayAnimation();
				StartCoroutine(HideObject(tap, 0.15f));
			}
		}
	}
}
