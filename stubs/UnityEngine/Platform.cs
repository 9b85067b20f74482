// Stand-in for UnityEngine's statics of the platform: Time, Application, Screen, Input, PlayerPrefs,
// Debug, WWW and SceneManagement. Time is the player's game time; PlayerPrefs live in a file in
// Application.persistentDataPath; WWW makes a real HTTP GET that honours the http_proxy setting.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        private static float scale = 1f;

        public static float timeScale
        {
            get { return scale; }
            set { scale = value; }
        }

        public static float deltaTime
        {
            get { return Player.frameTime * scale; }
        }

        public static float unscaledDeltaTime
        {
            get { return Player.frameTime; }
        }

        public static float time
        {
            get { return (float)Player.time; }
        }

        public static float unscaledTime
        {
            get { return (float)Player.unscaledTime; }
        }
    }

    public static class Application
    {
        internal static string dataPath = "";

        public static int targetFrameRate { get; set; }

        public static string persistentDataPath
        {
            get { return dataPath; }
        }

        public static string identifier
        {
            // A fixed id whatever the build, where Unity returns the app's bundle identifier.
            get { return "com.example.game"; }
        }

        public static RuntimePlatform platform
        {
            // Always Android here, so every platform check sees Android.
            get { return RuntimePlatform.Android; }
        }

        /// <summary>The language of the process's culture.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                // Read from the process culture, not the device: "English (United States)" gives
                // English; a first word that names no member, as "Serbian", gives Unknown.
                string english = CultureInfo.CurrentCulture.EnglishName.Split(' ')[0];
                SystemLanguage language;
                return Enum.TryParse(english, out language) ? language : SystemLanguage.Unknown;
            }
        }

        public static void OpenURL(string url)
        {
            // Only prints the URL; nothing opens, unlike Unity.
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            // Only raises Player.quitRequested; the app doesn't end here, unlike Unity.
            Player.quitRequested = true;
        }
    }

    public static class Screen
    {
        internal static int screenWidth = 1080;
        internal static int screenHeight = 1920;
        internal static float screenDpi = 420f;

        public static int width
        {
            get { return screenWidth; }
        }

        public static int height
        {
            get { return screenHeight; }
        }

        public static float dpi
        {
            get { return screenDpi; }
        }

        public static int sleepTimeout { get; set; }
    }

    /// <summary>Set by the host for one frame.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static int touches;
        internal static bool tapped;
        internal static Vector3 pointer;

        public static int touchCount
        {
            get { return touches; }
        }

        public static Vector3 mousePosition
        {
            get { return pointer; }
        }

        public static bool anyKeyDown
        {
            get { return tapped || keysDown.Count > 0; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        internal static void Clear()
        {
            keysDown.Clear();
            touches = 0;
            tapped = false;
        }
    }

    public static class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store store = new Store();

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        internal static void Load()
        {
            store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
        }

        public static void Save()
        {
            // Unity also writes prefs on quit; here only Save does, and Player.Reset reloads the
            // file, so unsaved values are gone after a stub relaunch.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
        }

        public static bool HasKey(string key)
        {
            return store.ints.ContainsKey(key) || store.strings.ContainsKey(key);
        }

        private static void DeleteKey(string key)
        {
            store.ints.Remove(key);
            store.strings.Remove(key);
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return store.ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            DeleteKey(key);
            store.ints[key] = value;
        }

        public static string GetString(string key)
        {
            string value;
            return store.strings.TryGetValue(key, out value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            DeleteKey(key);
            store.strings[key] = value;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>A real HTTP GET; a coroutine that yields it resumes once the reply (or the failure) is in.</summary>
    public class WWW
    {
        private static readonly Dictionary<string, HttpClient> clients = new Dictionary<string, HttpClient>();

        private readonly Task<byte[]> request;
        private string failure;

        public WWW(string url)
        {
            request = Get(url);
        }

        public string error
        {
            get
            {
                Complete();
                return failure;
            }
        }

        private byte[] bytes
        {
            get { return Complete() && failure == null ? request.Result : new byte[0]; }
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(bytes); }
        }

        /// <summary>Reads the size of a PNG reply into the texture; there are no pixels to keep.</summary>
        public void LoadImageIntoTexture(Texture2D texture)
        {
            byte[] data = bytes;
            // Only a PNG's width and height are read, from the big-endian IHDR fields at bytes 16
            // and 20; other formats leave the texture unchanged, where Unity also decodes JPG.
            if (data.Length > 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                texture.width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                texture.height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            }
        }

        /// <summary>Waits for the request, so a yield on it resumes on the next frame.</summary>
        internal bool Complete()
        {
            try
            {
                // Blocks the frame for up to 15 seconds, so a request is over at its first check,
                // unlike Unity's WWW, which loads across frames.
                request.Wait(TimeSpan.FromSeconds(15));
            }
            catch (AggregateException e)
            {
                failure = e.InnerException.Message;
            }
            if (!request.IsCompleted && failure == null) failure = "Request timeout";
            return true;
        }

        private static HttpClient Client()
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY") ?? "";
            HttpClient client;
            if (!clients.TryGetValue(proxy, out client))
            {
                HttpClientHandler handler = new HttpClientHandler { UseProxy = proxy != "" };
                if (proxy != "") handler.Proxy = new WebProxy(proxy);
                client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
                clients[proxy] = client;
            }
            return client;
        }

        private static async Task<byte[]> Get(string url)
        {
            HttpResponseMessage response = await Client().GetAsync(url).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode) throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
            return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { name = Player.activeScene };
        }

        /// <summary>Loads on the next frame, as Unity does.</summary>
        public static void LoadScene(string sceneName)
        {
            Player.RequestScene(sceneName);
        }
    }
}
