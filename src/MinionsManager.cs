/*
 * Singleton that spawns, tracks and pays out all minions and runs the new-weapon popup. Start
 * caches the MoreGems upgrade and schedules the private ProduceCoins every 2 s over the Minions
 * list. SpawnMinionExecute is the entry point for opened boxes and saved games. It starts the
 * SpawnMinion coroutine, which may raise the tier, builds the prefab in a cell, raises the
 * per-second income and pays once, plus an optional copy in a random free cell. OnMinionMerged
 * corrects the per-second income, may drop a gem and detects a tier past LastUnlockedMinion, which
 * opens the discovery popup. OnClick_NewMinionDiscovered closes the popup and unlocks features
 * tied to particular tiers.
 */
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;

using Facebook;

using UnityEngine;
using UnityEngine.UI;

using Random = UnityEngine.Random;

using Configuration;


public class MinionsManager : SingletonBehaviour<MinionsManager>
{
	public GameObject MinionPrefab;
	/// <summary>
	/// Every spawned minion is appended here; ProduceCoins skips null entries, which also covers
	/// destroyed objects because of Unity's overloaded null comparison.
	/// </summary>
	public List<Minion> Minions;
	/// <summary>
	/// Indexed by tier; Count - 1 is the highest tier and caps the extra-tier bump in SpawnMinion.
	/// </summary>
	public List<Sprite> Sprites;
	/// <summary>
	/// Highest tier index reached so far: discovery sets it to the new tier, which is also the
	/// index of the popup's sprite and name.
	/// </summary>
	public int LastUnlockedMinion;

    /// <summary>
    /// Indexed by tier like Sprites; the Editor context-menu methods at the end fill it.
    /// </summary>
    public List<string> Names;

    [Header("New minion discovered")]
    public GameObject NewMinionDiscGO;

    public Animator TitleAnim;
    public Animator RaysAnim;
    public Animator MediumCircleAnim;
    public Animator SmallSircleAnim;
    public Animator MinionAnim;
    public Animator NameAnim;
    public Animator TapToContinueAnim;

    [SerializeField] private SharingBoxSpawner sharingBoxSpawner;
    [SerializeField] private RateMeBoxSpawner rateMeBoxSpawner;

    [SerializeField] private Prestige.GoldPrestige goldPrestige;
    [SerializeField] private MinionsCollection.MinionsCollection minionsCollection;
    [SerializeField] private Tickets.Tickets tickets;
    
    [SerializeField] private GameObject hideKnowsWeapon;
    [SerializeField] private GameObject knownWeaponCheckbox;
    [SerializeField] private GameObject discoveredCloseButton;

    [SerializeField] private GameEvents.BoxesSpawner boxesSpawner;
    [SerializeField] private Purchase.SpecialOffer specialOffer;
    [SerializeField] private GameEvents.WeaponBox.WeaponsBoxSpawner weaponsBoxSpawner;
    [SerializeField] private GameEvents.DiscoBomb.DiscoBombSpawner discoBombSpawner;
    [SerializeField] private Features.FlyingItem.Timer flyingItemTimer;

    private bool _newMinionDiscoveredActivated;

    private Upgrades.For_Coins.MoreGems moreGemsUpgrade;

    /// <summary>
    /// Stops two discovery popups from overlapping: cleared when the effect starts, set again after
    /// the 1.5 s wait and on close.
    /// </summary>
    private bool _canStartDiscoveredEffect = true;
    
    /// <summary>
    /// Gates OnClick_NewMinionDiscovered; it becomes true only 1.5 s after the popup opens, and
    /// OnClick_HideKnownWeapon also forces it.
    /// </summary>
    private bool _canTapToContinue;

    private bool canClickHideKnownWeapon = true;


    /// <summary>
    /// Source for the Fill Names List methods; each entry is a number, a dot and a name, and the
    /// part after the first dot is reused.
    /// </summary>
    private string[] namesArray = new string[]
    {
        "1. Cold Cobra",
        "2. Revolver",
        "3. 044 Magnum",
        "4. Silent Shot",
        "5. Machine Gun",
        "6. Pump Gun",
        "7. M16",
        "8. Uzzi",
        "9. Single Boom",
        "10. Storm Gun",
        "11. Tactical Shot Gun",
        "12. Boom Launcher",
        "13. M4",
        "14. Thermal Sight Gun",
        "15. Ak-47",
        "16. FAS",
        "17. Sniper Rifle",
        "18. White Sight Rifle",
        "19. Russian Rifle Shot",
        "20. Minigun",
        "21. Heavy Machine Gun",
        "22. Rocket Launcher",
        "23. Doom Bringer",
        "24. Baretta",
        "25. AKM 7",
        "26. Power Gun",
        "27. Grenade Gun",
        "28. Snake Machine",
        "29. Destroyer",
        "30. Plasm Gun",
        "31. Killergun",
        "32. Beam Cooler",
        "33. Bullet Thucker",
        "34. Pumpkin Palooza",
        "35. SMG 3000",
        "36. String Sniper",
        "37. Green Grande",
        "38. Srurmgewehr",
        "39. Grease Gun",
        "40. Tomy Gun",
        "41. Mosin Nagant",
        "42. Shell Breaker",
        "43. Burst Buster",
        "44. M1 Carbine",
        "45. Ausf E",
        "46. AVS-36",
        "47. Double Barrel",
        "48. Magnum Basher",
        "49. Thompson M1",
        "50. Triple Action",
        "51. Amber Gun",
        "52. Aqua Marine",
        "53. Beam Driller",
        "54. Black Mamba",
        "55. Bumble Bomber",
        "56. Ember Gund",
        "57. Frost Cannon",
        "58. Green Assault",
        "59. Hornet Boomer",
        "60. Hulk Buster",
        "61. Neon Zapper",
        "62. Poison Nova",
        "63. Red Assault",
        "64. Red Flanker",
        "65. Slime Bomber",
        "66. Arma Gedon",
        "67. Bamboo Zooka",
        "68. Blue Spada",
        "69. Boom Lagoon",
        "70. Clamp Buster",
        "71. Cog Flanker",
        "72. Dragon Dogma",
        "73. Drill Panzer",
        "74. Ever Green",
        "75. Ex Battalion",
        "76. Ex Nova",
        "77. Frost Grappler",
        "78. Galax Maniac",
        "79. Glooming Emerald",
        "80. Grim Gunner",
        "81. Hornet boomer",
        "82. Hornet Strella",
        "83. Hydro Pump",
        "84. Kaiju Explosion",
        "85. Kraken Bomber",
        "86. Lava Explodia",
        "87. Mino Buster",
        "88. Predator Buster",
        "89. Raging Horn",
        "90. Raoring Tiger",
        "91. Seering Manta",
        "92. Skelletor X",
        "93. Solaire Shard",
        "94. Star Conda",
        "95. Symbiote Gunner",
        "96. Tenta Gamera",
        "97. Tera Toise",
        "98. Terra Forza",
        "99. Tri Gun",
        "100. Xeno Gunner",
        "101. Yellow Grande",
    };


    #region Engine

    private void Start()
    {
        // The BoostNames value cast to int indexes the upgrades list, so UpgradesManager must be
        // populated before this Start runs.
        moreGemsUpgrade = Upgrades.UpgradesManager.Instance.Upgrades[(int)BoostNames.MoreGems].GetComponent<Upgrades.For_Coins.MoreGems>();
        // Named repeating invoke: first call after 2 s, then every 2 s.
        InvokeRepeating("ProduceCoins", 2f, 2f);
    }


    public void SpawnMinionExecute(Cell cell, Transform cellTransform, int index, float delay, bool onStart = false)
    {
        // An occupied cell aborts the whole call, including the doubled-box roll.
        if (cell.IsReallyEmpty() == false)
        {
            return;
        }

        StartCoroutine(SpawnMinion(cell, cellTransform, index, delay, onStart));
        // Weapons restored at start-up get no doubled-weapon roll, as they get no extra tier.
        if (onStart == false)
        {
            StartCoroutine(SpawnSecondMinionIfAvailable(index, delay));
        }
    }
    
    
    private IEnumerator SpawnMinion(Cell crateCell, Transform cellTransform, int index, float delay, bool onStart = false)
    {
        if (crateCell != null)
        {
            // The crate cell is marked taken before the wait, so its IsEmpty reads false for the
            // whole delay.
            crateCell.IsEmpty = false;
        }

        // for not first minion --> chance for an extra tier box
        if (TutorialManager.Instance.currentStep == TutorialStep.Finished && onStart == false && index < (Sprites.Count - 1))
        {
            var extraTierBoxUpgrade = Upgrades.UpgradesManager.Instance.Upgrades[(int)BoostNames.ExtraTierBox].GetComponent<Upgrades.ExtraTierBox>();

            if (extraTierBoxUpgrade.CanSpawnExtraTierBox())
            {
                index++;
            }
        }

        yield return new WaitForSeconds(delay);
        
        var minionGO = Instantiate(MinionPrefab);
        var m = minionGO.GetComponent<Minion>();
        Minions.Add(m);

        if (TutorialManager.Instance.currentStep == TutorialStep.TapToOpenCrates)
        {
            TutorialManager.Instance.OnFirstCrateUnlock();
            // Minions spawned during the tutorial crate steps cannot be dragged.
            m.CanDrag = false;
        }
        else if (TutorialManager.Instance.currentStep == TutorialStep.LetsDoItAgain && crateCell.CellIndex == 2)
        {
            TutorialManager.Instance.OnSecondCrateUnlock();
            m.CanDrag = false;
        }
            
        // Index 0 keeps the prefab's own Index value and sprite.
        if (index > 0)
        {
            m.Index = index;
            minionGO.GetComponent<Image>().sprite = Sprites[index];
        }
        
        // Raises the displayed per-second income by this tier's base amount, the same base that
        // OnMinionMerged later subtracts.
        GameManager.Instance.AddCoinsSec(Engine.GameMath.GetCoinsAmountMinionProduce(index));
        
        Cell cell = null;
        
        if (crateCell != null)
        {
            minionGO.transform.SetParent(crateCell.transform);
            cell = crateCell;
        }
        
        // When both arguments are given, cellTransform wins; at least one must be non-null, since
        // cell is dereferenced just below.
        if (cellTransform != null)
        {
            minionGO.transform.SetParent(cellTransform.transform);
            cell = cellTransform.GetComponent<Cell>();
        }
        
        cell.IsEmpty = false;
        cell.DisplayNumber(m.Index);
        // The minion starts at y 60 and the tween below drops it to 15 over 0.5 s.
        minionGO.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,60);
        minionGO.transform.localScale = new Vector3(MapSettings.Instance.GetMinionScale(LevelSystem.Instance.CurrentLevel), MapSettings.Instance.GetMinionScale(LevelSystem.Instance.CurrentLevel), 1f);
        minionGO.GetComponent<Minion>().SetCell(cell);
        
        minionGO.GetComponent<RectTransform>().DOAnchorPosY(15, 0.5f);
        m.PlayBounceAnimation();
        // Placed as second child of the cell, ahead of later siblings.
        m.transform.SetSiblingIndex(1);
        // The first payout happens at once instead of waiting for the 2 s cycle.
        m.ProduceCoins();
    }
    
    
    private IEnumerator SpawnSecondMinionIfAvailable(int minionIndex, float delay)
    {
        yield return new WaitForSeconds(0.1f);

        // The copy needs a free cell, a finished tutorial and a successful DoubleBox roll.
        if (Map.Instance.IsFreeCellAvailable() &&
            TutorialManager.Instance.currentStep == TutorialStep.Finished &&
            Upgrades.UpgradesManager.Instance.Upgrades[(int)BoostNames.DoubleBox]
                .GetComponent<Upgrades.DoubledBoxes>().CanSpawnDoubleBox())
        {
            var c = Map.Instance.GetRndFreeCellTransform().GetComponent<Cell>();
            // The copy starts from the pre-bump index and runs through SpawnMinion with onStart
            // false, so it rolls its own extra tier.
            StartCoroutine(SpawnMinion(c, c.transform, minionIndex, delay));
            
            GameEvents.WeaponBox.WeaponBoxManager.Instance.IncreaseSpawnedWeaponCounterFromDoubleBox();
        }
    }


    public void OnMinionMerged(Minion m)
    {
        if (m != null)
        {
            // m still has its pre-merge Index here; with LastUnlockedMinion 3, merging two tier-3
            // minions gives 3 > 2, a discovery, and LastUnlockedMinion becomes 4.
            if (m.Index > (LastUnlockedMinion - 1))
            {
                NewMinionDiscovered(m);
            }
            // Net change is two bases of the old tier removed and one of the new added: with bases
            // 4 and 10 the rate moves by -8 + 10 = +2.
            GameManager.Instance.AddCoinsSec(-Engine.GameMath.GetCoinsAmountMinionProduce(m.Index));       // substract coins...
            GameManager.Instance.AddCoinsSec(-Engine.GameMath.GetCoinsAmountMinionProduce(m.Index));       // ...that given before (was 0,5 and merged) + when merged
            GameManager.Instance.AddCoinsSec(Engine.GameMath.GetCoinsAmountMinionProduce(m.Index + 1));    //... and add 1 new minion
            Clicker.Instance.StartTimer();
            if (m.Index == 2 && TutorialManager.Instance.currentStep == TutorialStep.WaitingBeforeShop)
            {
                TutorialManager.Instance.DisplayShopMessage();
            }
            
            // The parent cell shows the tier after the merge, one above m.Index.
            m.transform.parent.GetComponent<Cell>().DisplayNumber(m.Index + 1);
            SoundManager.Instance.PlaySound(Sounds.MinionMerge);
            m.PlayBounceAnimation();
            TrySpawnRandomGem(m);
            m.ProduceCoins();
            m.transform.SetSiblingIndex(1);
        }
        else
        {
            print("MINION NULL!!!");
        }
    }


    private void TrySpawnRandomGem(Minion m)
    {
        // The gem is credited at once; the icon only flies to the gem counter over 1.2 s and is
        // destroyed when the flight ends.
        if (moreGemsUpgrade.CanSpawnRandomGem())
        {
            var gemGO = Instantiate(moreGemsUpgrade.GemPrefab);
            gemGO.transform.SetParent(m.GetCell().transform);
            gemGO.GetComponent<RectTransform>().anchoredPosition = new Vector3(50f, 75f);
            gemGO.GetComponent<CoinsProduce>().DisplayProduceCoins("1");
            gemGO.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            
            gemGO.transform.DOMove(UIManager.Instance.TotalGemsGO.transform.position, 1.2f);
            GameManager.Instance.AddGems(1);
            
            SoundManager.Instance.PlaySound(Sounds.CoinProduce);
            Destroy(gemGO, 1.2f);
        }
    }
    #endregion


    #region New Minion Discovered

    private void NewMinionDiscovered(Minion m)
    {
        // The discovered tier is one above the merged minion's Index.
        LastUnlockedMinion = m.Index + 1;
        TutorialManager.Instance.stepsGO[3].SetActive(false);
        StartCoroutine(StartDiscoveredEffect());
    }
    
    
    private IEnumerator StartDiscoveredEffect()
    {
        if (_canStartDiscoveredEffect)
        {
            _canStartDiscoveredEffect = false;
            
            SoundManager.Instance.PlaySound(Sounds.NewMinionDiscovered);

            _newMinionDiscoveredActivated = true;
            // The popup shows when hiding known weapons is off, or when the new tier is above the
            // stored highest reached. Otherwise the close handler is called directly, which
            // usually returns at once because _canTapToContinue is still false.
            if (PlayerPrefs.GetInt("HideKnownWeapon") == 0 ||
                PlayerPrefs.GetInt("HighestMinionLevelEvenReached") < (LastUnlockedMinion + 1))
            {
                NewMinionDiscGO.SetActive(true);
                TitleAnim.SetTrigger("Start");
                
                MinionAnim.GetComponent<Image>().sprite = Sprites[LastUnlockedMinion];
                MinionAnim.SetTrigger("Start");

                NameAnim.GetComponentInChildren<Text>().text = Names[LastUnlockedMinion];
                NameAnim.SetTrigger("Start");

                RaysAnim.SetTrigger("Forward");
                MediumCircleAnim.SetTrigger("Medium");
                SmallSircleAnim.SetTrigger("Forward");
                
                TapToContinueAnim.gameObject.SetActive(false);

                // The hide-known-weapon option appears only once the player has some gold, only
                // while the option is off, and never in the simple version.
                if (GameManager.Instance.TotalGold > 0)
                {
                    if (PlayerPrefs.GetInt("HideKnownWeapon") == 0)
                    {
                        if (Configuration.SimpleVersion.Instance.Enabled == false)
                        {
                            hideKnowsWeapon.SetActive(true);
                        }
                    }
                    else
                    {
                        hideKnowsWeapon.SetActive(false);
                    }
                }
                
                // The analytics event fires when the new tier passes the stored highest tier.
                if (LastUnlockedMinion + 1 > PlayerPrefs.GetInt("HighestMinionLevelEvenReached"))
                {
                    FacebookAnalyticsManager.TrackEvent("level_achieved");
                }
            }
            else
            {
                OnClick_NewMinionDiscovered();
            }


            // No tap-to-continue for the first 1.5 s of the popup.
            yield return new WaitForSeconds(1.5f);

            if (PlayerPrefs.GetInt("HideKnownWeapon") == 0 ||
                PlayerPrefs.GetInt("HighestMinionLevelEvenReached") < (LastUnlockedMinion + 1))
            {
                TapToContinueAnim.gameObject.SetActive(true);
                TapToContinueAnim.SetTrigger("Start");
            }
            _canTapToContinue = true;
            
            discoveredCloseButton.SetActive(true);
            // Closes the popup by itself after 5 s; a tap cancels this through CancelInvoke.
            Invoke("OnClick_NewMinionDiscovered", 5f);
            _canStartDiscoveredEffect = true;
        }
    }
    
    
    public void OnClick_NewMinionDiscovered()
    {
        if (_canTapToContinue == true)
        {
            CancelInvoke("OnClick_NewMinionDiscovered");
            
            // The same test as on opening, so the Back animations run only for a popup that was
            // shown; the panel is switched off 0.5 s later, after they play.
            if (PlayerPrefs.GetInt("HideKnownWeapon") == 0 ||
                PlayerPrefs.GetInt("HighestMinionLevelEvenReached") < (LastUnlockedMinion + 1))
            {
                TitleAnim.SetTrigger("Back");
                MinionAnim.SetTrigger("Back");
                NameAnim.SetTrigger("Back");
                RaysAnim.SetTrigger("Back");
                MediumCircleAnim.SetTrigger("Back");
                SmallSircleAnim.SetTrigger("Back");
                Invoke("DeactivateNewMinionPanelWithDelay", 0.5f);
                _newMinionDiscoveredActivated = false;
            }

            // At these tiers a rate-me box may appear, but only if gold prestige was never
            // activated (stored 0 or missing) and gems are below 40.
            if (LastUnlockedMinion == 5 || LastUnlockedMinion == 12 || 
                LastUnlockedMinion == 18 || LastUnlockedMinion == 24 || 
                LastUnlockedMinion == 30 || LastUnlockedMinion == 40 || LastUnlockedMinion == 55)
            {
                if (PlayerPrefs.GetInt("GoldPrestigeWasActivated") == 0 &&
                    GameManager.Instance.TotalGems < 40)
                {
                    rateMeBoxSpawner.AllowToSpawnWithDelay();
                }
            }

            // Reaching tier 3 with no gold and no stars starts the first weapon box drop and the
            // disco bomb and box timers.
            if (LastUnlockedMinion == 3 && GameManager.Instance.TotalGold == 0 && GameManager.Instance.TotalStars == 0)
            {
                GameEvents.WeaponBox.WeaponsBoxSpawner.Instance.FirstDrop();
                discoBombSpawner.StartTimer();
            }
            
            if (LastUnlockedMinion == 3 &&  GameManager.Instance.TotalGold == 0 && GameManager.Instance.TotalStars == 0)
            {
                boxesSpawner.StartTimer();
            }

            if (LastUnlockedMinion == 2 && Configuration.SimpleVersion.Instance.Enabled)
            {
                flyingItemTimer.StartTimer();
            }
            
            // The special-offer button shows from tier 5 upward, on every close.
            if (LastUnlockedMinion >= 5)
            {
                specialOffer.ButtonOnScene.SetActive(true);
            }

            // HasKey is true for any stored value, so here a stored 0 also blocks the sharing box,
            // unlike the GetInt test above.
            if (LastUnlockedMinion == 7 && !PlayerPrefs.HasKey("GoldPrestigeWasActivated"))
            {
                sharingBoxSpawner.AllowToSpawnWithDelay();
            }

            // The collection is told only about tiers above 3.
            if (LastUnlockedMinion > 3)
            {
                minionsCollection.OnMinionDiscovered();
            }

            if (TutorialManager.Instance.currentStep == TutorialStep.IdenticalCanBeMerged)
            {
                TutorialManager.Instance.OnMinionsMerged();
            }
            
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.MinionDiscovered);
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.DiscoverWorld1_Minion, LastUnlockedMinion);
            
            TapToContinueAnim.gameObject.SetActive(false);
            _canTapToContinue = false;

            SoundManager.Instance.PlaySound(Sounds.GotNewMinion);
            goldPrestige.OnMinionDiscovered();
            tickets.OnMinionDiscovered();
            discoveredCloseButton.SetActive(false);
            // Clearing the flags here lets the next discovery open a popup and blocks repeated
            // taps until then.
            _canStartDiscoveredEffect = true;
        }
    }


    private void DeactivateNewMinionPanelWithDelay()
    {
        NewMinionDiscGO.SetActive(false);
    }


    /// <summary>
    /// indexes and cellsIndexes are parallel lists; cellsIndexes needs at least as many entries as
    /// indexes. Cells below 12 spawn at once and the rest after 1 s, all with onStart true, so no
    /// extra-tier or doubled-box rolls.
    /// </summary>
    public void LoadMinionsOnStart(List<int> indexes, List<int> cellsIndexes)
    {
        for (int i = 0; i < indexes.Count; i++)
        {
            if (cellsIndexes[i] < 12)
            {
                SpawnMinionExecute(Map.Instance.Cells[cellsIndexes[i]].transform.GetComponent<Cell>(), 
                                    Map.Instance.Cells[cellsIndexes[i]].transform, 
                    indexes[i], 
                                    0, 
                   true);
            }
            else
            {
                StartCoroutine(LoadMinionOnStartWithDelay(indexes[i], cellsIndexes[i], 1f));
            }
        }
    }
    
    
    private IEnumerator LoadMinionOnStartWithDelay(int index, int cellIndex, float delay)
    {
        yield return new WaitForSeconds(delay);

        SpawnMinionExecute(Map.Instance.Cells[cellIndex].transform.GetComponent<Cell>(), 
                           Map.Instance.Cells[cellIndex].transform, 
                                 index, 
                                 0, 
                 true);
    }
    
    
    #endregion


    /// <summary>
    /// Target of the 2 s InvokeRepeating; each live minion computes and credits its own payout.
    /// </summary>
    private void ProduceCoins()
    {
        for (int i = 0; i < Minions.Count; i++)
        {
            if (Minions[i] != null)
            {
                Minions[i].ProduceCoins();
            }
        }
    }


    /// <summary>
    /// Closes the popup first while the old setting is still stored, then flips HideKnownWeapon and
    /// its checkbox; a second press is ignored for 4 s.
    /// </summary>
    public void OnClick_HideKnownWeapon()
    {
        if (canClickHideKnownWeapon)
        {
            canClickHideKnownWeapon = false;
            
            _canTapToContinue = true;
            OnClick_NewMinionDiscovered();
            Invoke("ResetCanClickHideKnownWeaponFlag", 4f);

            if (PlayerPrefs.GetInt("HideKnownWeapon") == 0)
            {
                PlayerPrefs.SetInt("HideKnownWeapon", 1);
                knownWeaponCheckbox.SetActive(true);
            }
            else
            {
                PlayerPrefs.SetInt("HideKnownWeapon", 0);
                knownWeaponCheckbox.SetActive(false);
            }
            SoundManager.Instance.PlaySound(Sounds.ButtonClick);
        }
    }


    private void ResetCanClickHideKnownWeaponFlag()
    {
        canClickHideKnownWeapon = true;
    }


    #region Editor
    /// <summary>
    /// Appends the 101 entries unchanged, numbered 1 to 101.
    /// </summary>
    [ContextMenu("Fill Names List 1")]
    public void FillNamesList1()
    {
        for (int i = 0; i < namesArray.Length; i++)
        {
            Names.Add(namesArray[i]);
        }
    }


    [ContextMenu("Fill Names List 2")]
    public void FillNamesList2()
    {
        print("namesArray.Length " + namesArray.Length);
        
        for (int i = 0; i < namesArray.Length; i++)
        {
            string s = namesArray[i];

            string[] x = s.Split('.');

            // Split('.') leaves the leading space in x[1], so "1. Cold Cobra" becomes "102. Cold
            // Cobra"; with 101 entries this list numbers 102 to 202.
            string result = ((i + 102) + ".").ToString() + x[1];
            
            Names.Add(result);
            
            print(i);
        }
    }
    
    [ContextMenu("Fill Names List 3")]
    public void FillNamesList3()
    {
        for (int i = 0; i < namesArray.Length; i++)
        {
            string s = namesArray[i];

            string[] x = s.Split('.');

            // Offset 203 continues the numbering at 203 to 303.
            string result = ((i + 203) + ".").ToString() + x[1];
            
            Names.Add(result);
            
            print(i);
        }
    }
    
    [ContextMenu("Fill Names List 4")]
    public void FillNamesList4()
    {
        for (int i = 0; i < namesArray.Length; i++)
        {
            string s = namesArray[i];

            string[] x = s.Split('.');

            // Offset 304 continues the numbering at 304 to 404.
            string result = ((i + 304) + ".").ToString() + x[1];
            
            Names.Add(result);
        }
    }
    
    [ContextMenu("Fill Names List 5")]
    public void FillNamesList5()
    {
        for (int i = 0; i < namesArray.Length; i++)
        {
            string s = namesArray[i];

            string[] x = s.Split('.');

            // Offset 405 continues the numbering at 405 to 505.
            string result = ((i + 405) + ".").ToString() + x[1];
            
            Names.Add(result);
        }
    }
    #endregion
}
