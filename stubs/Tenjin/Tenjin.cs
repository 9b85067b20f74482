// Stand-in for the Tenjin Unity SDK (attribution): Tenjin.getInstance and the BaseTenjin calls the
// game makes. Nothing is sent anywhere; each call is printed.
using UnityEngine;

public static class Tenjin
{
    public static BaseTenjin getInstance(string apiKey)
    {
        return new BaseTenjin(apiKey);
    }
}

public class BaseTenjin
{
    private string apiKey;

    internal BaseTenjin(string apiKey)
    {
        this.apiKey = apiKey;
    }

    public void Init(string apiKey)
    {
        this.apiKey = apiKey;
        Debug.Log("Tenjin: Init " + apiKey);
    }

    public void Connect()
    {
        Debug.Log("Tenjin: Connect " + apiKey);
    }

    public void Connect(string deferredDeeplink)
    {
        Debug.Log("Tenjin: Connect " + apiKey + ", deep link " + deferredDeeplink);
    }

    public void SendEvent(string eventName)
    {
        Debug.Log("Tenjin: SendEvent " + eventName);
    }
}
