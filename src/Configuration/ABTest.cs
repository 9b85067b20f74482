using System.Collections.Generic;

namespace Configuration
{
    /// <summary>
    /// One cohort of the remote config's ABTests array, filled by Config.Processjson.
    /// </summary>
    public class ABTest
    {
        /// <summary>
        /// Saved under the "ABTEST" preference once the player joins, and sent to analytics.
        /// </summary>
        public string id;
        /// <summary>
        /// Relative share of the test group; ABTestsManager sums the weights of all tests.
        /// </summary>
        public float CohortWeight;
        /// <summary>
        /// Only the settings this test changes, keyed like parseJSON.Paramethers and kept as text.
        /// </summary>
        public Dictionary<string, string> Paramethers;
    }
}
