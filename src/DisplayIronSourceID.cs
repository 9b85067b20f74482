/*
 * Button handler that writes the banner ID from MyMopubManager's instance into a debug text.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayIronSourceID : MonoBehaviour {
    [SerializeField]
    private Text debugTxt;

    public void OnClick_Display()
    {
        debugTxt.text = "mopub id: " + MyMopubManager.Instance.GetBannerID();
    }

}
