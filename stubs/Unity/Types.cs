// Stand-in for the rest of the Unity engine that the game's scripts call: values, rendering and
// sound kept as data, resources, PlayerPrefs, the device, web requests, scenes, UI and Social.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class SpriteRenderer : Component
    {
        public string sortingLayerName = "Default";
    }

    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();

        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class AudioSource : Behaviour
    {
        /// <summary>What every source has played, music and sounds, to be shown.</summary>
        public static readonly List<string> played = new List<string>();
        public AudioClip clip;

        public void Play() => played.Add(clip.name);

        public void PlayOneShot(AudioClip clip) => played.Add(clip.name);
    }

    public static class Mathf
    {
        public static float Pow(float f, float p) => MathF.Pow(f, p);
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);

        /// <summary>
        /// Unity's float Range can return the maximum; here NextDouble stays below 1, so the
        /// maximum comes out only through float rounding.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Time
    {
        public static float fixedTime;
        public static float fixedDeltaTime = 0.02f;
    }

    /// <summary>
    /// A prefab is the file Resources/&lt;path&gt;.prefab beside the game, one component name a line;
    /// a Sprite or AudioClip is a blank placeholder named after its path.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static Object Load(string path) => Load(path, typeof(GameObject));

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance != typeof(GameObject))
            {
                // Any path gives a new blank asset in this stub, where Unity returns null when no
                // asset is at that path.
                var asset = (Object)Activator.CreateInstance(systemTypeInstance);
                asset.name = path;
                return asset;
            }
            if (!prefabs.TryGetValue(path, out var prefab))
            {
                var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
                if (!File.Exists(file))
                    return null;
                prefab = new GameObject(Path.GetFileName(path), false);
                foreach (var line in File.ReadAllLines(file).Where(l => l.Trim() != ""))
                    prefab.AddComponent(Host.FindType(line.Trim()));
                prefabs[path] = prefab;
            }
            return prefab;
        }
    }

    /// <summary>Kept in the JSON file at FilePath, which the host sets, so a second start remembers the first.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs = new Dictionary<string, string>();
        static string filePath;

        public static string FilePath
        {
            set
            {
                filePath = value;
                prefs = File.Exists(value) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(value)) : new Dictionary<string, string>();
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var value) && int.TryParse(value, out var number) ? number : defaultValue;

        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void SetString(string key, string value)
        {
            prefs[key] = value;
            // Every change is written to the file at once here; Unity writes PlayerPrefs to disk
            // only on PlayerPrefs.Save or when the application quits.
            Save();
        }

        public static bool HasKey(string key) => prefs.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            prefs.Remove(key);
            Save();
        }

        static void Save()
        {
            if (filePath != null)
                File.WriteAllText(filePath, JsonSerializer.Serialize(prefs));
        }
    }

    public enum RuntimePlatform { OSXEditor, WindowsEditor, Android }

    /// <summary>An Android phone; what the game asks of it is kept, to be shown.</summary>
    public static class Application
    {
        public static bool quitRequested;
        public static readonly List<string> openedURLs = new List<string>();

        /// <summary>
        /// This is always Android in this stub, whatever machine runs it, while Unity reports the
        /// platform that is actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;

        /// <summary>
        /// The request is only recorded; Unity would close the player.
        /// </summary>
        public static void Quit() => quitRequested = true;

        public static void OpenURL(string url) => openedURLs.Add(url);
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    public static class Social
    {
        public static ISocialPlatform Active;

        public static ILocalUser localUser => Active.localUser;
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool, string> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }

    /// <summary>Posts the form over HTTP; a server that can't be reached leaves the text empty.</summary>
    public class UnityWebRequest
    {
        static readonly HttpClient client = new HttpClient();
        string url;
        WWWForm form;

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Post(string uri, WWWForm formData) => new UnityWebRequest { url = uri, form = formData };

        public AsyncOperation SendWebRequest() => new AsyncOperation
        {
            task = Task.Run(() =>
            {
                try
                {
                    var response = client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
                    downloadHandler.text = response.Content.ReadAsStringAsync().Result;
                }
                catch (AggregateException) { }
            })
        };
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Host.activeScene };

        /// <summary>Takes out every object not kept by DontDestroyOnLoad and builds the named scene.</summary>
        public static void LoadScene(string sceneName) => Host.Load(sceneName);
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
}
