using UnityEngine;
using UnityEngine.UI;

public class DisplayIronSourceID : MonoBehaviour {
    [SerializeField]
    private Text debugTxt;

    public void OnClick_Display()
    {
        debugTxt.text = "iron source id: " + AdsManager.appKey;
    }

}
