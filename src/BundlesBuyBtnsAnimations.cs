/*
 * Plays a staggered reveal on the three bundle buy buttons: a click starts a coroutine that fires
 * each animator's "Start" trigger in turn, half a second apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BundlesBuyBtnsAnimations : MonoBehaviour
{
    public Animator StarterBundleBuyBtnAnimator;
    public Animator GamerBundleBuyBtnAnimator;
    public Animator MasterBundleBuyBtnAnimator;

    public void OnClick_PlayBuyButtonsAnimations() {
        StartCoroutine(PlayBuyButtonsAnimationsCoroutine());
    }

    private IEnumerator PlayBuyButtonsAnimationsCoroutine()
    {
        // The first trigger fires 0.5 s after the click and the last at 1.5 s; each click starts
        // its own sequence.
        yield return new WaitForSeconds(0.5f);
        StarterBundleBuyBtnAnimator.SetTrigger("Start");
        yield return new WaitForSeconds(0.5f);
        GamerBundleBuyBtnAnimator.SetTrigger("Start");
        yield return new WaitForSeconds(0.5f);
        MasterBundleBuyBtnAnimator.SetTrigger("Start");
        
    }
}
