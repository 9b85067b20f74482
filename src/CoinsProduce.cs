using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "+N" label of a short-lived produce pop, such as the bonus gem; its spawner moves and
/// destroys it.
/// </summary>
public class CoinsProduce : MonoBehaviour
{
    [SerializeField] private Text amountText;

    public void DisplayProduceCoins(string text)
    {
        amountText.text = "+" + text;
    }
}
