/*
 * Debug buttons that change GameManager totals. The tank buttons add or subtract one from
 * TotalStars, and the gun-parts buttons add fixed amounts to TotalGold. Each handler first
 * overwrites debugText with a label, then appends the total read back from GameManager after the
 * write, so the readout shows whatever the property holds after the change.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class AddTank : MonoBehaviour
{

    /// <summary>
    /// Readout that every handler here rewrites; it is assigned in the Inspector.
    /// </summary>
    [SerializeField] private Text debugText;

    public void OnClick_AddTank()
    {
        debugText.text = "TANK ADDED!";
        GameManager.Instance.TotalStars = GameManager.Instance.TotalStars + 1;
        debugText.text += "\n TOTAL: " + GameManager.Instance.TotalStars;
    }

    public void OnClick_DecreaseTank()
    {
        debugText.text = "TANK DECREASED!";

        GameManager.Instance.TotalStars = GameManager.Instance.TotalStars - 1;
        debugText.text += "\n TOTAL: " + GameManager.Instance.TotalStars;
    }

    public void OnClick_Add1000GunsParts()
    {
        debugText.text = "1000 GUNS PARTS ADDED!";
        // Gun parts are kept in TotalGold. The four gun-parts handlers add 1000, 100000, 1000000
        // and 50000000 respectively.
        GameManager.Instance.TotalGold = GameManager.Instance.TotalGold + 1000;
        debugText.text += "\n TOTAL: " + GameManager.Instance.TotalGold;
    }

    public void OnClick_Add100KGunsParts()
    {
        debugText.text = "100K GUNS PARTS ADDED!";
        GameManager.Instance.TotalGold = GameManager.Instance.TotalGold + 100000;
        debugText.text += "\n TOTAL: " + GameManager.Instance.TotalGold;
    }

    public void OnClick_Add1MilGunsParts()
    {
        debugText.text = "1 MIL GUNS PARTS ADDED!";
        GameManager.Instance.TotalGold = GameManager.Instance.TotalGold + 1000000;
        debugText.text += "\n TOTAL: " + GameManager.Instance.TotalGold;
    }

    public void OnClick_Add50MilGunsParts()
    {
        debugText.text = "50 MIL GUNS PARTS ADDED!";
        GameManager.Instance.TotalGold = GameManager.Instance.TotalGold + 50000000;
        debugText.text += "\n TOTAL: " + GameManager.Instance.TotalGold;
    }
}
