/*
 * After the button sets isEnable, every frame writes a frame-rate readout to debugText.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayFPS : MonoBehaviour
{

    [SerializeField] private Text debugText;
    
    int avgFrameRate = 0;
    bool isEnable = false;

    public void OnClick_DisplayFPS()
    {
        isEnable = true;
    }

    public void Update()
    {

        if (isEnable)
        {
            float current = 0;
            // unscaledDeltaTime ignores timeScale. A 0.016 s frame gives 62.5, truncated to 62.
            // This is the last frame's rate, not an average.
            current = (int)(1 / Time.unscaledDeltaTime);
            avgFrameRate = (int)current;
            debugText.text = avgFrameRate.ToString() + " FPS";
        }
    }
}
