/*
 * Runs the piñata bonus round. The Timer on the same object calls AllowToStartEffect when its
 * countdown ends. Update then waits until every UI panel is closed and either starts the tap
 * minigame or, in SimpleVersion, drops a piñata head onto a free map cell; tapping that head opens
 * a rewarded video or the minigame. Seven taps break the piñata and reveal two reward cards, and
 * closing the round normally or after the DoublePinata video grants gems, coins in SimpleVersion,
 * and a spell of double game speed. EndTimeSpeed then resets the Timer, which starts the next
 * cycle, and because delays are scheduled with Invoke by method name, those private methods must
 * keep their names.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Features;
using Facebook.Unity;
using Tickets;
using Upgrades;
using Upgrades.For_Gems;
using Facebook;
using Configuration;

namespace Pinata
{
    public class Pinata : MonoBehaviour
    {
        [SerializeField] private GameObject pinataParent;
        [SerializeField] private GameObject darkBackground = null;
        [SerializeField] private Animator imageAnimator = null;
        [SerializeField] private Animator pinataTextAnimator = null;
        [SerializeField] private Animator tapTextAnimator = null;
        [SerializeField] private GameObject explosion = null;
        [SerializeField] private Text timerText = null;
        [SerializeField] private Image pinataImage = null;

        [SerializeField] private Sprite[] pinataSprites = null;
        [SerializeField] private Animator[] confettiAnimators = null;

        [SerializeField] private RectTransform pinataParentRectTransform = null;

        [SerializeField] private GameObject card1 = null;
        [SerializeField] private GameObject card2 = null;
        [SerializeField] private GameObject tapToContinue = null;

        [SerializeField] private Sprite xCoins10Spr = null;
        [SerializeField] private Sprite x2TimeSpr = null;
        [SerializeField] private Sprite backCardSpr = null;

        [SerializeField] private GameObject doublePinataParent = null;

        [SerializeField] private GameObject finger = null;

        [SerializeField] private GameObject xCoinsIconVideoResult = null;
        [SerializeField] private GameObject xCoinsTextVideoResult = null;

        [SerializeField] private GameObject tapToContinueInvisibleBtn = null;

        [SerializeField] private GameObject closeButton = null;

        [SerializeField] private FasterWeaponDrop fasterWeaponDropTicket = null;

        [SerializeField] private Animator eventStartedAnimator = null;

        [SerializeField] private VideoNotAvailableBadge videoNotAvailableBadge = null;

        [SerializeField] private RectTransform rewardedVideoButtonRT = null;

        [SerializeField] private GameObject pinataHeadPrefab = null;

        [SerializeField] private Sprite cardCoins = null;
        /// <summary>
        /// Taps counted in the current round; the seventh breaks the piñata.
        /// </summary>
        private int tapCounter;
        /// <summary>
        /// Gates OnTap_Pinata; true from StartEffect until the seventh tap.
        /// </summary>
        private bool canTap;
        /// <summary>
        /// Set 1.5 s after the piñata breaks, required by OnClick_TapToContinue and cleared by both
        /// close paths.
        /// </summary>
        private bool canCloseEffect;
        /// <summary>
        /// True during the double-speed phase; drives the countdown text in Update.
        /// </summary>
        private bool isActivated = false;
        /// <summary>
        /// Seconds of double speed left, as shown on timerText.
        /// </summary>
        private float timer = 0;
        /// <summary>
        /// Pending start request, consumed in Update once all panels are closed.
        /// </summary>
        private bool allowToStartEffect = false;
        /// <summary>
        /// Piñatas opened since this component was created, sent with the open analytics event.
        /// </summary>
        private int gameSessionsPinataCount = 0;

        /// <summary>
        /// Head box placed by DropPinataHead in SimpleVersion.
        /// </summary>
        private GameObject spawnedPinataHead = null;

        /// <summary>
        /// Also callable from the Inspector's context menu; it only raises the flag, and Update
        /// performs the start.
        /// </summary>
        [ContextMenu("StartEffect")]
        public void AllowToStartEffect()
        {
            allowToStartEffect = true;
        }

        /// <summary>
        /// Resets every piece of round state, since the same objects are reused for each piñata.
        /// </summary>
        private void StartEffect()
        {
            SoundManager.Instance.PlaySound(Sounds.AchievementUnlocked);
            pinataParent.SetActive(true);
            darkBackground.SetActive(true);
            imageAnimator.gameObject.SetActive(true);
            imageAnimator.enabled = true;
            imageAnimator.SetTrigger("Start");
            finger.SetActive(true);
            pinataTextAnimator.gameObject.SetActive(true);
            pinataTextAnimator.SetTrigger("Start");
            tapTextAnimator.gameObject.SetActive(true);
            tapTextAnimator.SetTrigger("Start");
            imageAnimator.GetComponent<Image>().raycastTarget = true;
            tapCounter = 0;
            // Sprite 0 is the untouched piñata; each tap advances to a later sprite.
            pinataImage.sprite = pinataSprites[0];
            tapToContinueInvisibleBtn.SetActive(false);
            closeButton.SetActive(false);
            // Taps are accepted only from here on.
            canTap = true;

            gameSessionsPinataCount++;
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.PinataOpen, gameSessionsPinataCount);

            // In SimpleVersion the first card's child 0 stays hidden until
            // Flip2DefaultCardsCoroutine shows it after the flip.
            if (SimpleVersion.Instance.Enabled)
            {
                card1.transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Taps 1 to 6 swap sprites and bounce the piñata, and tap 7 ends the round; taps while
        /// canTap is false are ignored.
        /// </summary>
        public void OnTap_Pinata()
        {
            if (canTap)
            {
                tapCounter++;
                if (tapCounter == 7)
                {
                    canTap = false;
                    // Turns off raycasts on the piñata image so no more taps arrive.
                    imageAnimator.GetComponent<Image>().raycastTarget = false;
                    // Re-enables the Animator that taps 1 to 6 disabled, so the SmoothEnd trigger
                    // can play.
                    imageAnimator.enabled = true;
                    imageAnimator.SetTrigger("SmoothEnd");
                    pinataTextAnimator.gameObject.SetActive(false);
                    tapTextAnimator.gameObject.SetActive(false);
                    SoundManager.Instance.PlaySound(Sounds.OnLevelUp);
                    explosion.SetActive(true);
                    explosion.GetComponent<Animator>().SetTrigger("Start");
                    finger.SetActive(false);

                    // Cards appear 0.5 s after the break, and closing is allowed at 1.5 s.
                    Invoke("ShowEffectObjects", 0.5f);
                    Invoke("AllowToCloseEffect", 1.5f);
                }
                else
                {
                    if (tapCounter == 1)
                    {
                        imageAnimator.GetComponent<Image>().sprite = pinataSprites[0];
                    }

                    // Pausing the Animator leaves the image under script control while taps swap
                    // sprites.
                    imageAnimator.GetComponent<Animator>().enabled = false;
                    // Tap n shows sprite n, so pinataSprites needs at least seven entries, indices
                    // 0 to 6.
                    pinataImage.sprite = pinataSprites[tapCounter];
                    finger.SetActive(false);
                    SoundManager.Instance.PlaySound(Sounds.Clicker);
                    // Punch scale: up to 1.1 in 0.1 s, then back to 1 in another 0.1 s.
                    pinataParentRectTransform.DOScale(1.1f, 0.1f).OnComplete(() => { pinataParentRectTransform.DOScale(1f, 0.1f); });
                    StartCoroutine(SpawnConfetti());
                }
            }
        }

        /// <summary>
        /// The three random picks may land on the same animator; each chosen one is shown for 0.5 s
        /// and then hidden.
        /// </summary>
        private IEnumerator SpawnConfetti()
        {
            Animator a1 = confettiAnimators[Random.Range(0, confettiAnimators.Length)];
            Animator a2 = confettiAnimators[Random.Range(0, confettiAnimators.Length)];
            Animator a3 = confettiAnimators[Random.Range(0, confettiAnimators.Length)];
            a1.gameObject.SetActive(true);
            a2.gameObject.SetActive(true);
            a3.gameObject.SetActive(true);
            a1.SetTrigger("Start");
            a2.SetTrigger("Start");
            a3.SetTrigger("Start");
            yield return new WaitForSeconds(0.5f);
            a1.gameObject.SetActive(false);
            a2.gameObject.SetActive(false);
            a3.gameObject.SetActive(false);
        }

        /// <summary>
        /// Cards start face down at 0.9 scale; Flip2DefaultCardsCoroutine then reveals them.
        /// </summary>
        private void ShowEffectObjects()
        {
            card1.SetActive(true);
            card2.SetActive(true);

            card1.GetComponent<Image>().sprite = backCardSpr;
            card2.GetComponent<Image>().sprite = backCardSpr;

            card1.GetComponent<RectTransform>().localScale = new Vector3(0.9f, 0.9f, 0.9f);
            card2.GetComponent<RectTransform>().localScale = new Vector3(0.9f, 0.9f, 0.9f);
            tapToContinue.SetActive(true);
            card1.GetComponent<Animator>().SetTrigger("Start");
            card2.GetComponent<Animator>().SetTrigger("Start");
            SoundManager.Instance.PlaySound(Sounds.SuccesfulPurchase);
            StartCoroutine(Flip2DefaultCardsCoroutine());
        }

        /// <summary>
        /// Timeline after the cards appear: flip at 1 s, face sprites swapped 0.33 s later
        /// mid-flip, floating at 1.63 s and close buttons at 1.83 s, which is about 2.33 s after
        /// the seventh tap.
        /// </summary>
        private IEnumerator Flip2DefaultCardsCoroutine()
        {
            yield return new WaitForSeconds(1f);
            card1.GetComponent<Animator>().SetTrigger("Flip");
            card2.GetComponent<Animator>().SetTrigger("Flip");

            yield return new WaitForSeconds(0.33f);
            // SimpleVersion shows the coins card in place of xCoins10Spr; the second card is
            // x2TimeSpr in both versions.
            card1.GetComponent<Image>().sprite = SimpleVersion.Instance.Enabled ? cardCoins : xCoins10Spr;
            card2.GetComponent<Image>().sprite = x2TimeSpr;

            yield return new WaitForSeconds(0.3f);
            if (SimpleVersion.Instance.Enabled)
            {
                card1.transform.GetChild(0).gameObject.SetActive(true);
                // The coin reward is 300 seconds of current income, e.g. 5 coins/sec gives 1500.
                // OnCloseInterstitial and OnCloseVideoWatchedEffect grant this same formula, read
                // again at close time.
                var coinsReward = GameManager.Instance.CoinsSec * 300;
                card1.GetComponentInChildren<Text>().text = Utilities.NiceCurrencyFormat(coinsReward, 2);
            }
            card1.GetComponent<Animator>().SetTrigger("Floating");
            card2.GetComponent<Animator>().SetTrigger("Floating");

            yield return new WaitForSeconds(0.2f);
            doublePinataParent.SetActive(true);
            // From here the player can tap to continue or close; OnClick_TapToContinue still also
            // requires canCloseEffect.
            tapToContinueInvisibleBtn.SetActive(true);
            closeButton.SetActive(true);
        }

        private void AllowToCloseEffect()
        {
            canCloseEffect = true;
        }

        private void Update()
        {
            // A request made while a panel is open is kept and started as soon as all panels are
            // closed.
            if (allowToStartEffect && UIManager.Instance.AllPanelsClosed())
            {
                // Cleared first so each request starts the effect only once.
                allowToStartEffect = false;
                if (SimpleVersion.Instance.Enabled)
                {
                    DropPinataHead();
                }
                else
                {
                    StartEffect();
                }
            }

            if (isActivated)
            {
                // Time.deltaTime is scaled, so while timeScale is 2, halving it counts down in
                // real seconds: 20 shown seconds last about 20 real seconds.
                timer -= Time.deltaTime / 2;
                timerText.text = "Piñata x2: " + Utilities.FloatToTime(timer, "00.00");
            }
        }

        public void OnClick_TapToContinue()
        {
            // Taps before AllowToCloseEffect has run do nothing.
            if (canCloseEffect)
            {
                OnCloseInterstitial();
                videoNotAvailableBadge.CloseAnyPanelWithVideoButton();
            }
        }

        /// <summary>
        /// Standard close: 10 gems and double speed.
        /// </summary>
        public void OnCloseInterstitial()
        {
            HideObjects();
            StartTimeSpeed(20);
            // Invoke counts scaled time, so at timeScale 2 this 40 s delay ends after about 20
            // real seconds, matching the 20 passed to StartTimeSpeed.
            Invoke("EndTimeSpeed", 40);
            GameManager.Instance.AddGems(10);
            pinataParent.SetActive(false);
            SoundManager.Instance.PlaySound(Sounds.GotGift);
            canCloseEffect = false;
            // The banner object is shown in both versions but animated only outside SimpleVersion;
            // either way it is hidden 3 s later.
            eventStartedAnimator.gameObject.SetActive(true);

            if (!SimpleVersion.Instance.Enabled)
            {
                eventStartedAnimator.SetTrigger("Start");
            }
            else
            {
                GameManager.Instance.AddCoins(GameManager.Instance.CoinsSec * 300);
            }

            Invoke("HideEventStartedObjectWithDelay", 3f);
        }

        private void HideEventStartedObjectWithDelay()
        {
            eventStartedAnimator.gameObject.SetActive(false);
        }

        private void HideObjects()
        {
            card1.SetActive(false);
            card2.SetActive(false);
            tapToContinue.SetActive(false);
            darkBackground.SetActive(false);
            doublePinataParent.SetActive(false);
        }

        /// <summary>
        /// period only sets the displayed countdown; each caller schedules EndTimeSpeed separately.
        /// </summary>
        private void StartTimeSpeed(float period)
        {
            Time.timeScale = 2f;
            // Needs a scene object named "Music" with an AudioSource.
            GameObject.Find("Music").GetComponent<AudioSource>().pitch = 1.5f;
            // The Timer bar keeps blinking until ResetTimer cancels it in EndTimeSpeed.
            GetComponent<Timer>().StartBlinking();
            isActivated = true;
            timer = period;
        }

        private void EndTimeSpeed()
        {
            // Restarts the countdown to the next piñata and stops the blinking.
            GetComponent<Timer>().ResetTimer();
            // Upgrade slot 10 holds the MoreStorms component, which is also where Timer reads its
            // interval.
            UpgradesManager.Instance.Upgrades[10].GetComponent<MoreStorms>().OnStormEnded();
            isActivated = false;
            // Normal speed returns only when the disco bomb is off and either no
            // RoundBoosterHandler exists or its frenzy is off; otherwise the time scale is left
            // unchanged.
            if (!DiscoBombManager.Instance.EffectEnabled && RoundBooster.RoundBoosterHandler.Instance == null)
            {
                Time.timeScale = 1f;
            }
            else if (!DiscoBombManager.Instance.EffectEnabled && RoundBooster.RoundBoosterHandler.Instance != null && !RoundBooster.RoundBoosterHandler.Instance.FrenzyActivated)
            {
                Time.timeScale = 1f;
            }
            // Music pitch follows the same rule plus one more condition: the faster-weapon-drop
            // ticket must be inactive too.
            if (!fasterWeaponDropTicket.IsActivated() && !DiscoBombManager.Instance.EffectEnabled && RoundBooster.RoundBoosterHandler.Instance == null)
            {
                GameObject.Find("Music").GetComponent<AudioSource>().pitch = 1F;
            }
            else if (!fasterWeaponDropTicket.IsActivated() && !DiscoBombManager.Instance.EffectEnabled && RoundBooster.RoundBoosterHandler.Instance != null && !RoundBooster.RoundBoosterHandler.Instance.FrenzyActivated)
            {
                GameObject.Find("Music").GetComponent<AudioSource>().pitch = 1F;
            }
        }

        /// <summary>
        /// True from StartTimeSpeed until EndTimeSpeed.
        /// </summary>
        public bool IsActivated()
        {
            return isActivated;
        }

        public void OnClick_WatchVideoToDoublePinata()
        {
            AdsManager.Instance.ShowRewardedVideo(VideoType.DoublePinata);
        }


        /// <summary>
        /// Plays the result animation and grants the doubled reward at once; the piñata panel
        /// itself closes 1 s later in HideObjectsAfterVideoWatching.
        /// </summary>
        public void VideoWatched()
        {
            GetComponent<VideoWatchedEffect>().PlayEffect();
            xCoinsIconVideoResult.SetActive(true);
            xCoinsIconVideoResult.GetComponent<Animator>().SetTrigger("Start");
            xCoinsTextVideoResult.SetActive(true);
            xCoinsTextVideoResult.GetComponent<Animator>().SetTrigger("Start");
            Invoke("HideObjectsAfterVideoWatching", 1f);
            OnCloseVideoWatchedEffect();
            FacebookAnalyticsManager.TrackEvent("rewarded_shown_pinata");
            videoNotAvailableBadge.CloseAnyPanelWithVideoButton();
        }

        private void HideObjectsAfterVideoWatching()
        {
            xCoinsIconVideoResult.SetActive(false);
            xCoinsTextVideoResult.SetActive(false);
            // The video path closes pinataParent here, since OnCloseVideoWatchedEffect does not.
            pinataParent.SetActive(false);
        }

        /// <summary>
        /// Doubled reward: 20 gems and double speed for 80 seconds. Since it replaces the standard
        /// close, it has to take over the HideObjects, the canCloseEffect reset and, in
        /// SimpleVersion, the card's coins.
        /// </summary>
        public void OnCloseVideoWatchedEffect()
        {
            HideObjects();
            StartTimeSpeed(40);
            // At timeScale 2 this 80 s Invoke ends after about 40 real seconds, matching the
            // 40-second countdown.
            Invoke("EndTimeSpeed", 80);
            GameManager.Instance.AddGems(20);
            SoundManager.Instance.PlaySound(Sounds.GotGift);
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_DoublePinata);
            canCloseEffect = false;
            if (SimpleVersion.Instance.Enabled)
            {
                GameManager.Instance.AddCoins(GameManager.Instance.CoinsSec * 300);
            }
        }

        public void SetRVButtonSize(bool moreVisibleRVButton)
        {
            // Enlarges x and y by 25 % and leaves z at 1.
            rewardedVideoButtonRT.localScale = moreVisibleRVButton ? new Vector3(1.25f, 1.25f, 1f) : Vector3.one;
        }

        /// <summary>
        /// Places a head box in a random free cell; the box's own tap leads to OnClick_PinataHead,
        /// which opens the piñata.
        /// </summary>
        private void DropPinataHead()
        {
            Transform cellTransform = Map.Instance.GetRndFreeCellTransform();
            if (cellTransform != null)
            {
                // The cell is marked taken before the IsReallyEmpty check.
                cellTransform.GetComponent<Cell>().IsEmpty = false;
                if (cellTransform.GetComponent<Cell>().IsReallyEmpty())
                {
                    spawnedPinataHead = Instantiate(pinataHeadPrefab);
                    spawnedPinataHead.transform.SetParent(cellTransform);
                    SoundManager.Instance.PlaySound(Sounds.DropEventBox);
                    // Position and scale are set per device type; other device types keep the
                    // prefab's values.
                    if (MapSettings.Instance.DeviceType == DeviceType.Phone || MapSettings.Instance.DeviceType == DeviceType.iPhone)
                    {
                        spawnedPinataHead.GetComponent<RectTransform>().anchoredPosition = new Vector2(63.5f, -56f);
                        spawnedPinataHead.transform.localScale = Vector3.one;
                    }
                    else if (MapSettings.Instance.DeviceType == DeviceType.Tablet || MapSettings.Instance.DeviceType == DeviceType.iPad)
                    {
                        spawnedPinataHead.GetComponent<RectTransform>().anchoredPosition = new Vector2(51.573f, -54.5f);
                        spawnedPinataHead.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    }
                    spawnedPinataHead.GetComponent<Animator>().SetTrigger("PinataHeadWiggle");
                    // Index 1 places the box second among the cell's children, which sets its draw
                    // order.
                    spawnedPinataHead.transform.SetSiblingIndex(1);
                    // Starts the box's 20-second lifetime.
                    spawnedPinataHead.GetComponent<PinataHeadBox>().StartTimer();
                }
            }
            else
            {
                // When there is no free cell, it retries every 5 s until one appears.
                Invoke("DropPinataHead", 5f);
            }
        }

        /// <summary>
        /// With a video ready it requests the PinataHead video, and OnPinataHeadVideoWatched starts
        /// the minigame; without one the minigame starts at once.
        /// </summary>
        public void OnClick_PinataHead()
        {
            if (AdsManager.Instance.IsVideoAvailable())
            {
                AdsManager.Instance.ShowRewardedVideo(VideoType.PinataHead);
            }
            else
            {
                StartEffect();
            }
        }

        public void OnPinataHeadVideoWatched()
        {
            StartEffect();
        }
    }
}
