/*
 * Button handler that clears the debug text, then appends every entry of the Backend's bundle list
 * with no separator.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowListGamesFromBackend : MonoBehaviour {

    [SerializeField]
    private Text debugText;

    [SerializeField]
    private Backend backend;

    public void OnClick_ShowList()
    {
        debugText.text = string.Empty;

       for(int i = 0; i < backend.GetBundlesList().Count; i++)
        {
           
            debugText.text += backend.GetBundlesList()[i] ;
        }
    }

}
