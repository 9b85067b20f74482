/*
 * On enable, asks the nearest EventsOrderUI on this object or a parent to reorder its children.
 */
using UnityEngine;

public class EventEnableSignal : MonoBehaviour
{
    private void OnEnable()
    {
        GetComponentInParent<EventsOrderUI>().OnEventEnable();
    }
}
