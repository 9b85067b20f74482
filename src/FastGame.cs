/*
 * Doubles Time.timeScale, then Invoke sets it back to 1 after 60 seconds of scaled time.
 */
using UnityEngine;

public class FastGame : MonoBehaviour

{
    public void OnClick_IncreaseGameSpeed()
    {
        Time.timeScale = 2f;
        Invoke("SetNormalSpeed", 60f);
    }

    private void SetNormalSpeed()
    {
        Time.timeScale = 1f;
    }

}
