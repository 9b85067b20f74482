/*
 * Opening a dropped crate shows the coin reward panel, marks its parent cell empty again, and
 * destroys the crate.
 */
using UnityEngine;

public class CoinsBoxCrate : MonoBehaviour
{
    public void OnClick_Unbox()
    {
        CoinsBox.Instance.ShowRewardPanel();
        transform.parent.GetComponent<Cell>().IsEmpty = true;
        SoundManager.Instance.PlaySound(Sounds.OpenGiftPanel);
        Destroy(this.gameObject);
    }
}
