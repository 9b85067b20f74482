using UnityEngine;

namespace MinionsCollection
{
    /// <summary>
    /// Adds each newly reached weapon to the collection and pays W-Exp for it. Sits on the same
    /// object as ItemsCollection.
    /// </summary>
    public class MinionsCollection : MonoBehaviour
    {
        [SerializeField] private int wExpForNewMinion = 1;

        public void OnMinionDiscovered()
        {
            int reached = MinionsManager.Instance.LastUnlockedMinion + 1;
            ItemsCollection.Instance.UnlockItems(reached);
            ItemsCollection.Instance.AddWExp(wExpForNewMinion);
        }
    }
}
