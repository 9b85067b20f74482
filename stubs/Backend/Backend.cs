// Stand-in for the cross-promotion backend: the lists of the publisher's other games (bundle ids,
// store links, icon links). Instead of downloading them it reads them from backend.json beside
// it, which holds neutral placeholder entries.
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

public class Backend : MonoBehaviour
{
    private List<string> bundles;
    private List<string> linksToGames;
    private List<string> linksToIcons;

    private void Awake()
    {
        string path = Path.Combine(System.AppContext.BaseDirectory, "stubs", "Backend", "backend.json");
        JsonData lists = JsonMapper.ToObject(File.ReadAllText(path));
        bundles = ReadList(lists["bundles"]);
        linksToGames = ReadList(lists["linksToGames"]);
        linksToIcons = ReadList(lists["linksToIcons"]);
        Debug.Log("Backend: " + bundles.Count + " games read from " + path);
    }

    public List<string> GetBundlesList()
    {
        return bundles;
    }

    public List<string> GetListToGames()
    {
        return linksToGames;
    }

    public List<string> GetListToIcons()
    {
        return linksToIcons;
    }

    private static List<string> ReadList(JsonData array)
    {
        List<string> list = new List<string>();
        for (int i = 0; i < array.Count; i++)
        {
            list.Add(array[i].ToString());
        }
        return list;
    }
}
