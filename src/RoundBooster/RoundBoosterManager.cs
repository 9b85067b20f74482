/*
 * Runs the offer panel for one round booster as a three-state machine: Disabled, VideoWaiting and
 * Activated. ShowBooster slides the panel in, stores the two durations and three callbacks, and
 * enters VideoWaiting. Update then drains a radial progress bar, and if time runs out it calls
 * onWaitingVideoTimeOver and slides the panel out. A watched video reaches OnVideoWatched through
 * AdsManager's RoundBooster reward, which calls startBoosterAction, starts the boxes spawner
 * timer, and counts down the booster duration before calling stopBoosterAction. OnUpgradesPrestige
 * ends whichever phase is running, using that phase's callback.
 */
using GameEvents;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace RoundBooster
{
    public class RoundBoosterManager : MonoBehaviour
    {
        public static RoundBoosterManager Instance;
        [SerializeField] private GameObject parent;
        [SerializeField] private Animator pulseAnimator;
        [SerializeField] private Image videoWaitingProgressbar;
        [SerializeField] private Sprite magnetSpr;
        [SerializeField] private Sprite speedUpSpr;
        [SerializeField] private Sprite coinsSpr;
        [SerializeField] private Sprite magnetRoundSpr;
        [SerializeField] private Sprite speedUpRoundSpr;
        [SerializeField] private Sprite coinsRoundSpr;
        [SerializeField] private Image iconImage1;
        [SerializeField] private Image iconImage2;
        [SerializeField] private Text boosterNameText;
        [SerializeField] private BoxesSpawner boxesSpawner;
        private State state;
        private BoosterType currentType;
        private float timer;
        /// <summary>
        /// These defaults are overwritten by every ShowBooster call.
        /// </summary>
        private float videoWaitingDuration = 30;  
        private float boosterDuration = 60;
        /// <summary>
        /// These are set by ShowBooster and called with Invoke() without a null check. Calling one
        /// while it is null throws NullReferenceException.
        /// </summary>
        private Action startBoosterAction;
        private Action stopBoosterAction;
        private Action onWaitingVideoTimeOver;
        private ShiningStars shiningStars;

        private void Awake()
        {
            Instance = this;
            shiningStars = GetComponent<ShiningStars>();
        }
        public void ShowBooster(BoosterType type, float videoWaitingDuration, float boosterDuration, string boosterName, Action startBoosterAction, Action stopBoosterAction, Action onWaitingVideoTimeOver)
        {
            currentType = type;
            this.videoWaitingDuration = videoWaitingDuration;
            this.boosterDuration = boosterDuration;
            parent.SetActive(true);
            parent.GetComponent<Animator>().SetTrigger("SlideIn");
            // The one timer field counts the video wait first and the booster duration after that.
            timer = this.videoWaitingDuration;
            this.startBoosterAction = startBoosterAction;
            this.stopBoosterAction = stopBoosterAction;
            this.onWaitingVideoTimeOver = onWaitingVideoTimeOver;
            SetIconSprite();
            boosterNameText.text = boosterName;
            state = State.VideoWaiting;
            shiningStars.StartShining();
            // Invoke runs StartBounceAnimation by name one second after the slide-in is triggered.
            Invoke("StartBounceAnimation", 1f);
        }
        private void StartBounceAnimation()
        {
            pulseAnimator.SetTrigger("StartBounce");
        }
        private void SetIconSprite()
        {
            switch (currentType)
            {
                case BoosterType.Magnet:
                    videoWaitingProgressbar.sprite = magnetRoundSpr;
                    iconImage1.sprite = magnetSpr;
                    iconImage2.sprite = magnetSpr;
                    break;
                case BoosterType.SpeedUp:
                    videoWaitingProgressbar.sprite = speedUpRoundSpr;
                    iconImage1.sprite = speedUpSpr;
                    iconImage2.sprite = speedUpSpr;
                    break;
                case BoosterType.Coins:
                    videoWaitingProgressbar.sprite = coinsRoundSpr;
                    iconImage1.sprite = coinsSpr;
                    iconImage2.sprite = coinsSpr;
                    break;
            }
        }
        private void Update()
        {
            switch (state)
            {
                case State.VideoWaiting:
                    if (timer > 0)
                    {
                        timer -= Time.unscaledDeltaTime;
                        // For example, with a 30-second wait and 12 seconds left, the bar is 0.4
                        // full.
                        videoWaitingProgressbar.fillAmount = (timer / videoWaitingDuration);
                    }
                    else
                    {
                        onWaitingVideoTimeOver.Invoke();
                        shiningStars.StopShining();
                        Disable();
                    }
                    break;
                case State.Activated:
                    if (timer > 0)
                    {
                        timer -= Time.unscaledDeltaTime;
                    }
                    else
                    {
                        stopBoosterAction.Invoke();
                        Disable();
                    }
                    break;
            }
        }
        public void Disable()
        {
            // When the booster is active, OnVideoWatched has already slid the panel out, so
            // SlideOut is not triggered a second time.
            if(state != State.Activated) parent.GetComponent<Animator>().SetTrigger("SlideOut");
            state = State.Disabled;
        }
        public void OnClick_WatchVideo()
        {
            // Clicks outside VideoWaiting are ignored, so no video is requested after the offer
            // expires or while the booster is running.
            if(state == State.VideoWaiting) AdsManager.Instance.ShowRewardedVideo(VideoType.RoundBooster);
        }
        public void OnVideoWatched()
        {
            pulseAnimator.SetTrigger("StopBounce");
            // The timer is reset before the state becomes Activated, so Update counts down the
            // booster duration from its first frame in that state.
            timer = boosterDuration;
            startBoosterAction.Invoke();
            shiningStars.StopShining();
            parent.GetComponent<Animator>().SetTrigger("SlideOut");
            boxesSpawner.StartTimer();
            state = State.Activated;
        }
        /// <summary>
        /// Ends the current phase early with the same callback that phase would use when its time
        /// ran out. In Disabled it does nothing.
        /// </summary>
        public void OnUpgradesPrestige()
        {
            if(state == State.VideoWaiting)
            {
                onWaitingVideoTimeOver.Invoke();
                shiningStars.StopShining();
                Disable();
            }else if(state == State.Activated)
            {
                stopBoosterAction.Invoke();
                Disable();
            }
        }
        private enum State
        {
            /// <summary>
            /// Disabled is the enum's default value, so Update does nothing until ShowBooster runs.
            /// </summary>
            Disabled,
            VideoWaiting,
            Activated
        }
    }
}
