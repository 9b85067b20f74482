using UnityEngine;
using UnityEngine.UI;

namespace Features.WhatsNew
{
    public class WhatsNew : MonoBehaviour
    {
        [SerializeField] private GameObject buttonInSettings;
        [SerializeField] private Text versionText;

        private void Start()
        {
            // Init is called by name after a two-second delay.
            Invoke("Init", 2f);
        }

        private void Init()
        {
            // A player with under 100 coins and no gold or stars is treated as new: the current
            // version is recorded as seen, so the button stays hidden for them.
            if (GameManager.Instance.TotalCoins < 100 && GameManager.Instance.TotalGold == 0 && GameManager.Instance.TotalStars == 0)
            {
                PlayerPrefs.SetString("WhatsNewLastVersion", versionText.text);
            }
            else
            {
                if (PlayerPrefs.GetString("WhatsNewLastVersion") != versionText.text)
                {
                    // Shown when the version last seen differs from the current version text.
                    buttonInSettings.SetActive(true);
                }
                
                if (PlayerPrefs.GetInt("AllowDisplayWhatsNewInSettings") == 1)
                {
                    buttonInSettings.SetActive(true);
                }
            }
        }

        public void OnClick_OpenPanel()
        {
            // Setting this flag keeps the button visible on every later launch.
            PlayerPrefs.SetInt("AllowDisplayWhatsNewInSettings", 1);
            PlayerPrefs.SetString("WhatsNewLastVersion", versionText.text);
        }
    }
}
