/*
 * Plays the "Appear" trigger on each listed object's Animator after a rewarded video, and routes
 * its close button to Pinata.OnCloseVideoWatchedEffect, so a Pinata must sit on the same object.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Pinata
{
    public class VideoWatchedEffect : MonoBehaviour
    {
        [SerializeField] private List<GameObject> objectsList = null;

        public void PlayEffect()
        {
            for(int i = 0; i < objectsList.Count; i++)
            {
                objectsList[i].GetComponent<Animator>().SetTrigger("Appear");
            }
        }

        public void OnClick_CloseEffect()
        {
            GetComponent<Pinata>().OnCloseVideoWatchedEffect();
        }
    }
}
