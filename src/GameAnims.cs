/*
 * Static DOTween helpers for UI feedback: one flies a spawned label to a point and punches a bar,
 * and the other counts a Text label from an old value to a new one. Each builds a Sequence that
 * runs by itself and calls the optional callback as its last step.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameAnims {

    public static void moveLabelAnimation(GameObject prefab, GameObject parent, GameObject gemBar, Vector3 startPos, Vector3 endPos, float time, Action callback = null)
    {
        GameObject moveLabel = UnityEngine.Object.Instantiate(prefab, startPos, Quaternion.identity, parent.transform);
        moveLabel.transform.localScale = Vector3.zero;
        // Overrides the world position set by Instantiate, so startPos and endPos are both local
        // to parent.
        moveLabel.transform.localPosition = startPos;
        moveLabel.SetActive(true);

        // Runs scale in for 0.1 s, the move for time, scale out for 0.1 s, a punch on gemBar for
        // 0.25 s, then destroy and callback: time + 0.45 s in all.
        Sequence moveLabelPlaySequence = DOTween.Sequence();
        moveLabelPlaySequence.Append(moveLabel.transform.DOScale(Vector3.one, 0.1f));
        moveLabelPlaySequence.Append(moveLabel.transform.DOLocalMove(endPos, time, false));
        moveLabelPlaySequence.Append(moveLabel.transform.DOScale(Vector3.zero, 0.1f));
        moveLabelPlaySequence.Append(gemBar.transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.25f, 15, 1f));
        moveLabelPlaySequence.AppendCallback(() => {
            UnityEngine.Object.Destroy(moveLabel);
            if (callback != null)
            {
                callback();
            }
        });       
    }

    public static void lerpTextLabel(Text textLabel, double oldValue, double newValue, int roundValue = 0, Action callback = null, float lerpEndValue = 1f)
    {
        var i = 0.0f;
        var rate = lerpEndValue;

        Sequence textLabelPlaySequence = DOTween.Sequence();

        // Samples the lerp with this frame's unscaled deltaTime when the call is made (the scaled
        // one is 0 while the game is paused), so the number of steps and their timing depend on
        // the frame rate at that moment.
        while (i <= rate)
        {
            i += Time.unscaledDeltaTime;
            
            // With rate 1 at 60 fps (delta about 0.0167), about 60 steps are queued; the last can
            // give i / rate just above 1, and the final callback then sets exactly newValue.
            double val = lerp(oldValue, newValue, i / rate);

            textLabelPlaySequence.AppendInterval(Time.unscaledDeltaTime);
            textLabelPlaySequence.AppendCallback(() =>
            {
                // val is declared inside the loop, so each callback keeps the value of its own
                // step.
                textLabel.text = string.Empty + Utilities.NiceCurrencyFormat(val);
            });
        }

        textLabelPlaySequence.AppendInterval(Time.unscaledDeltaTime);
        textLabelPlaySequence.AppendCallback(() =>
        {
            textLabel.text = string.Empty + Utilities.NiceCurrencyFormat(newValue);

            if (callback != null)
            {
                callback();
            }
        });
    }

    static double lerp(double a, double b, float f)
    {
        return a + f * (b - a);
    }
}
