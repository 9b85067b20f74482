/*
 * Debug buttons that grant fixed amounts. Each coin handler passes a double literal to
 * GameManager.AddCoins, and the gems handler passes 100 to AddGems.
 */
using UnityEngine;

public class AddCoinsGems : MonoBehaviour
{

    public void OnClick_AddMillion()
    {
        GameManager.Instance.AddCoins(1E+6);
    }

    public void OnClick_AddBillion()
    {
        GameManager.Instance.AddCoins(1E+9);
    }

    public void OnClick_AddTrillion()
    {
        GameManager.Instance.AddCoins(1E+12);
    }

    public void OnClick_AddGems()
    {
        GameManager.Instance.AddGems(100);
    }

    public void OnClick_AddQuadrillion()
    {
        GameManager.Instance.AddCoins(1E+15);
    }

    public void OnClick_AddQuintillion()
    {
        GameManager.Instance.AddCoins(1E+18);
    }

    public void OnClick_Add99999AZ()
    {
        // This amount is 9.99 × 10^92, far beyond the range of long; the 9.99E+215 below is larger
        // still.
        GameManager.Instance.AddCoins(9.99E+92);
    }

    public void OnClick_Ad999CN()
    {
        GameManager.Instance.AddCoins(9.99E+215);
    }
}
