/*
 * Moves every active child to the front of the sibling order, keeping the active children's
 * relative order, so the inactive ones end up behind them.
 */
using UnityEngine;

public class EventsOrderUI : MonoBehaviour
{
    public void OnEventEnable()
    {
        int lastActiveElementIndex = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeSelf)
            {
                // Moving child i down to lastActiveElementIndex shifts only the children between
                // them, so the child at i+1 keeps its index and the loop misses none.
                transform.GetChild(i).SetSiblingIndex(lastActiveElementIndex);
                lastActiveElementIndex++;
            }
        }
    }
}
