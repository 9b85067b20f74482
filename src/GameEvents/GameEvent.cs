/*
 * Holds an event box's type and display texts. DiscoBombSpawner uses EventType to find existing
 * BoogieBomb boxes.
 */
using UnityEngine;

namespace GameEvents
{
    public class GameEvent : MonoBehaviour
    {
        public EventType EventType;
        public string Title;
        public Sprite Icon;
        public string Description;
        public string WatchButtonText;
        public string DestroyButtonText;
    }
}
