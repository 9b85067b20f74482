using UnityEngine;

public class AddCoinsGems : MonoBehaviour
{

    public void OnClick_AddMillion()
    {
        SingletonBehaviour<GameManager>.Instance.AddCoins(1E+6);
    }

    public void OnClick_AddBillion()
    {
        SingletonBehaviour<GameManager>.Instance.AddCoins(1E+9);
    }

    public void OnClick_AddTrillion()
    {
        SingletonBehaviour<GameManager>.Instance.AddCoins(1E+12);
    }

    public void OnClick_AddGems()
    {
        SingletonBehaviour<GameManager>.Instance.AddGems(100);
    }

    public void OnClick_AddQuadrillion()
    {
        SingletonBehaviour<GameManager>.Instance.AddCoins(1E+15);
    }

    public void OnClick_AddQuintillion()
    {
        SingletonBehaviour<GameManager>.Instance.AddCoins(1E+18);
    }

    public void OnClick_Add99999AZ()
    {
        // Very large debug amounts test number formatting at high magnitudes; a double holds them.
        SingletonBehaviour<GameManager>.Instance.AddCoins(9.99E+92);
    }

    public void OnClick_Ad999CN()
    {
        SingletonBehaviour<GameManager>.Instance.AddCoins(9.99E+215);
    }
}
