/*
 * Decides once per install whether a player joins an A/B test, picks a cohort by weight, and
 * applies that cohort's parameter overrides through the sibling ConfigHandler. The choice persists
 * in PlayerPrefs: "ABTEST" holds the cohort id or NONE_REFERENCE_GROUP, and "ABTestCurrentCohort"
 * holds the cohort's index. Later launches therefore skip the draw and reapply the saved cohort by
 * id. CheckIfABTestTurnedOff moves a player back to the reference group when the saved id is
 * missing from the given list of test names. Every step appends a trace to debugText, and the two
 * context-menu methods replay the join and cohort draws with inspector values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

namespace Configuration
{
    public class ABTestsManager : MonoBehaviour
    {

        [SerializeField]
        private Text debugText;

        [SerializeField]
        private Text versionText;

        /// <summary>
        /// Cohort list taken from the config passed to TryJoinToTestGroup; it is set only when the
        /// player joins a test.
        /// </summary>
        private List<ABTest> abTests;

        private ConfigHandler configHandler;

        /// <summary>
        /// Index into the cohort list, chosen by the weighted draw or restored from PlayerPrefs.
        /// </summary>
        private int currentCohort;

        
        /// <summary>
        /// Inputs for Test_JoinToCohorts only; testCohortsWeightList must hold at least
        /// testCohortsCount entries.
        /// </summary>
        public int testCohortsCount;
        public List<int> testCohortsWeightList;

        [Space(100)]
        [Header("TESTS")]
        public int testChance = 100;

        public void TryJoinToTestGroup(parseJSON config)
        {
            // The presence of "ABTEST" means the choice is already made. It holds either a cohort
            // id or NONE_REFERENCE_GROUP. With no cohorts loaded, the choice waits for a later
            // launch.
            if (!PlayerPrefs.HasKey("ABTEST") && config.aBTests.Count > 0)
            {
                debugText.text += "\ntry join to test group";

                // ab_test_new_users is read as a whole-number percentage. For 30, test is 0.3 and
                // joinToTestGroupChance is 0.7, so only a draw above 0.7 joins, which gives
                // roughly a 30% chance.
                float test = (Convert.ToInt32(config.GetValue("ab_test_new_users")) / 100f);
                float joinToTestGroupChance = 1 - test;

                //Random
                float rnd = UnityEngine.Random.value;
                print("randomNum: " + rnd);

                debugText.text += "\nrandom number: " + rnd * 100;
                debugText.text += "\nchance to be in test group: " + test * 100;
                //if rnd > N, пользователь попадает в test-группу
                if (rnd > joinToTestGroupChance)
                {
                    debugText.text += "\nconnected to test group ";
                    abTests = config.aBTests;
                    int cohortsCount = abTests.Count;
                    debugText.text += "\ncohorts count: " + cohortsCount;
                    List<float> cohortsWeight = new List<float>();

                    float tempSumm = 0;

                    // Builds cumulative upper bounds: weights 30, 50 and 20 give 30, 80 and 100.
                    // Each cohort owns the range above the previous bound, up to and including its
                    // own.
                    for (int i = 0; i < cohortsCount; i++)
                    {
                        cohortsWeight.Add(abTests[i].CohortWeight + tempSumm);
                        tempSumm += abTests[i].CohortWeight;
                    }

                    print("cohortsWeight" + cohortsWeight.Count);
                    // Reads index 0 without a check; the outer test on aBTests.Count keeps the
                    // list non-empty here.
                    print("cohort weight 1 " + cohortsWeight[0]);
                    if (cohortsWeight.Count > 1)
                    {
                        print("cohort weight 2 " + cohortsWeight[1]);
                    }

                    //Random
                    float currRandomNum = UnityEngine.Random.value * 100;
                    debugText.text += "\nrandom cohort number: " + currRandomNum;

                    print("random cohort number: " + currRandomNum);

                    // With bounds 30, 80 and 100, a draw of 55 fails the first check and matches
                    // index 1. A draw above the last bound matches nothing and leaves
                    // currentCohort at its prior value, which is 0 on a fresh component.
                    for (int i = 0; i < cohortsWeight.Count; i++)
                    {
                        //if zero
                        if (i == 0)
                        {
                            if (currRandomNum <= cohortsWeight[i])
                            {
                                currentCohort = 0;
                                debugText.text += "\ncohort " + abTests[0].id + " selected";
                                print("cohort " + abTests[0].id + " selected");
                            }
                        }
                        else if (i > 0 && currRandomNum > cohortsWeight[i - 1] && currRandomNum <= cohortsWeight[i])
                        {
                            currentCohort = i;

                            debugText.text += "\ncohort " + abTests[i].id + " selected";
                            print("cohort " + abTests[i].id + " selected");
                        }
                    }

                    // Both the index and the id are stored; later launches reapply the cohort by
                    // id and only restore the index.
                    PlayerPrefs.SetInt("ABTestCurrentCohort", currentCohort);
                    // Analytics events go out only on this first join, not when a saved cohort is
                    // reapplied on later launches.
                    Facebook.FacebookAnalyticsManager.SendJoinToABTestEvent(GetComponent<Config>().config.aBTests[currentCohort].id);
                    AnalyticsManager.Instance.SendJoinToABTestPanel(GetComponent<Config>().config.aBTests[currentCohort].id);
                    debugText.text += "\nSend Facebook event JoinABTestPanel with paramether " + GetComponent<Config>().config.aBTests[currentCohort].id;
                    SaveABTest(abTests[currentCohort].id);

                    ApplyABTestParamethers(abTests[currentCohort].Paramethers, abTests[currentCohort].id);
                }
                else
                {
                    // Writing the reference-group marker also creates the ABTEST key, so later
                    // calls skip the draw for this player.
                    PlayerPrefs.SetString("ABTEST", "NONE_REFERENCE_GROUP");
                    debugText.text += "\n reference group selected (no ab tests for this user)";
                }
            }
            else 
            {
                // Reached when a choice is already saved or no cohorts are loaded. Reference-group
                // players get no overrides. Everyone else gets the parameters of the cohort whose
                // id matches the saved name, and nothing is applied if that id no longer appears.
                if (PlayerPrefs.GetString("ABTEST") != "NONE_REFERENCE_GROUP")
                {
                    string currTestName = PlayerPrefs.GetString("ABTEST");
                    currentCohort = PlayerPrefs.GetInt("ABTestCurrentCohort");

                    List<ABTest> tempAbTests = GetComponent<Config>().config.aBTests;

                    for (int i = 0; i < tempAbTests.Count; i++)
                    {
                        if (tempAbTests[i].id == currTestName)
                        {
                            ApplyABTestParamethers(tempAbTests[i].Paramethers, tempAbTests[i].id);
                        }
                    }
                }
            }           
        }

        /// <summary>
        /// Compares the saved cohort id with the names of the currently active tests. An id that is
        /// not in the list resets the player to the reference group, which TryJoinToTestGroup then
        /// treats as settled, with no overrides.
        /// </summary>
        public void CheckIfABTestTurnedOff(List<string> currTestNames)
        {
            debugText.text += "\ncheck if ab test turned off";

            if (PlayerPrefs.GetString("ABTEST") != string.Empty)
            {
                string abTestFromPrefs = PlayerPrefs.GetString("ABTEST");
                bool currentTestActive = false;

                for (int i = 0; i < currTestNames.Count; i++)
                {
                    if (currTestNames[i] == abTestFromPrefs)
                    {
                        currentTestActive = true;
                        break;
                    }
                }

                if (currentTestActive)
                {
                    debugText.text += "\ncurrent abTest TURN ON";
                }
                else
                {
                    debugText.text += "\ncurrent abTest TURN OFF";
                }

                if (!currentTestActive)
                {
                    PlayerPrefs.SetString("ABTEST", "NONE_REFERENCE_GROUP");
                    debugText.text += "\n move user to default config (reference group)";
                }
            }
        }

        private void SaveABTest(string testName)
        {
            PlayerPrefs.SetString("ABTEST", testName);
            debugText.text += "\n" + testName + " abTest saved";
        }

        private void ApplyABTestParamethers(Dictionary<string,string> paramethers, string cohortName)
        {
            // The cohort id is appended to the version label, so each call adds to the existing
            // text instead of replacing it.
            versionText.text += cohortName;
            // ConfigHandler is fetched on first use and cached for later calls.
            if(configHandler == null)
            {
                configHandler = GetComponent<ConfigHandler>();
            }

            // Parameters are applied in the dictionary's enumeration order, each key and string
            // value passed to ConfigHandler.ApplyParametherFromABTest. ElementAt re-walks that
            // enumeration for every index.
            for (int i = 0; i < paramethers.Count; i++)
            {
                configHandler.ApplyParametherFromABTest(paramethers.ElementAt(i).Key, paramethers.ElementAt(i).Value);
                debugText.text += "\nparamether " + paramethers.ElementAt(i).Key
                + " with value: " + paramethers.ElementAt(i).Value + " applied";
            }
        }

        [ContextMenu("Test_TryJoinToTestGroup")]
        public void Test_TryJoinToTestGroup()
        {
            print("chance " + testChance);
            // Uses the same arithmetic as the live draw, with testChance as the percentage. A
            // value of 100 gives a threshold of 0, so any draw above 0 succeeds.
            float fraction = (float)testChance / 100;
            print("fraction " + fraction);
            float joinToTestGroupChance = 1 - fraction;
            print("joinToTestGroupChance " + joinToTestGroupChance);
            float rnd = UnityEngine.Random.value;
            
            print("rnd " + rnd);

            if (rnd > joinToTestGroupChance)
            {
                print("success");
            }
            else
            {
                print("failed");
            }
        }

        [ContextMenu("Test_JoinToCohorts")]
        public void Test_JoinToCohorts()
        {
            List<float> cohortsWeight = new List<float>();

            float tempSumm = 0;

            for (int i = 0; i < testCohortsCount; i++)
            {
                cohortsWeight.Add(testCohortsWeightList[i] + tempSumm);
                tempSumm += testCohortsWeightList[i];
            }

            // Matches the draw against cumulative bounds exactly as TryJoinToTestGroup does, but
            // only prints the chosen cohort.
            float currRnd = UnityEngine.Random.value * 100;

            print("random number " + currRnd);

            for (int i = 0; i < cohortsWeight.Count; i++)
            {
                //if zero
                if (i == 0)
                {
                    if (currRnd <= cohortsWeight[i])
                    {
                        print("user in cohort 0");
                    }
                }
                else if (i > 0 && currRnd > cohortsWeight[i-1] && currRnd <= cohortsWeight[i])
                {
                    print("user in cohort " + i);
                }
            }
        }
    }
}
