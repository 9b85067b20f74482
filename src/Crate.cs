using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A crate dropped on a map cell by CratesManager. A tap (its Button) opens it into a weapon.
/// </summary>
public class Crate : MonoBehaviour
{
    /// <summary>
    /// The tier of the weapon inside.
    /// </summary>
    public int MinionIndex;

    public void OnClick_Unbox()
    {
        // A crate that takes no more taps no longer counts as the cell's item, so the weapon can
        // spawn in its place while the crate shrinks away. The cell stays claimed throughout.
        GetComponent<Image>().raycastTarget = false;
        SoundManager.Instance.PlaySound(Sounds.BoxOpen);
        MinionsManager.Instance.SpawnMinionExecute(transform.parent.GetComponent<Cell>(), null, MinionIndex, 0.25f);
        transform.DOScale(0f, 0.25f);
        Destroy(gameObject, 0.25f);
    }
}
