// Stand-in for the Unity engine's services and parts (not Unity itself): time, screen, input,
// platform, JSON, log, physics queries, and components that only hold state (audio, animator,
// renderers, effects). Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The fullscreen argument is ignored, and the new size applies at once.
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum KeyCode
    {
        None, Escape, Space, Return
    }

    public enum TouchPhase
    {
        Began, Moved, Stationary, Ended, Canceled
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    // Fed by the host for one frame.
    public static class Input
    {
        internal static readonly List<KeyCode> keysUp = new List<KeyCode>();
        internal static Touch[] touches = new Touch[0];

        public static int touchCount { get { return touches.Length; } }

        public static bool GetKeyUp(KeyCode key)
        {
            return keysUp.Contains(key);
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer
    }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer, whereas Unity reports the platform it actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        // A per-user folder; the host and tests may point it elsewhere.
        public static string persistentDataPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "towerdefence");
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            // System.Text.Json writes public properties as well as public fields, whereas Unity's
            // JsonUtility writes fields only.
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Physics
    {
        // A collider is a point at its object's position.
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Host.Objects.SelectMany(o => o.components.OfType<Collider>())
                .Where(c => Vector3.Distance(c.transform.position, position) <= radius).ToArray();
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class Header : Attribute
    {
        public Header(string header)
        {
        }
    }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;

        public static Camera main
        {
            // Unlike Unity, whose main camera must be enabled, this does not check enabled, so a
            // disabled camera tagged MainCamera can be returned.
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }
    }

    public class Collider : Component
    {
    }

    public class Material : Object
    {
        public Color color;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Light : Behaviour
    {
    }

    public class RectTransform : Component
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public enum AudioRolloffMode
    {
        Logarithmic, Linear, Custom
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public float pitch = 1f;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public AudioRolloffMode rolloffMode;
        public AudioClip clip;
        public bool loop;
        public bool isPlaying;
        public AudioClip lastPlayed;

        public void Play()
        {
            isPlaying = clip != null;
            lastPlayed = clip;
        }

        public void PlayOneShot(AudioClip clip)
        {
            lastPlayed = clip;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public int GetInteger(string name)
        {
            int value;
            integers.TryGetValue(name, out value);
            return value;
        }

        public void SetInteger(string name, int value)
        {
            // Any name is stored, and an unknown name reads as 0, whereas Unity's Animator only
            // sets parameters its controller defines and warns on others.
            integers[name] = value;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    // Scenes are the host's, registered in build order; a load takes place at the next frame.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            int index = Host.scenes.FindIndex(s => s.Key == sceneName);
            if (index < 0)
            {
                Debug.Log("Scene '" + sceneName + "' couldn't be loaded");
                return;
            }
            LoadScene(index);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Host.pendingScene = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Host.activeScene, name = Host.activeScene < 0 ? null : Host.scenes[Host.activeScene].Key };
        }
    }
}
