// Stand-in for the Unity engine: input, animator, audio, application, UI and scene loading.
// Not Unity itself; no sound device and no renderer. Only the members that the game's scripts,
// example/ and tests/ call.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Alpha2,
        A,
        D,
        S,
        W,
        LeftShift,
        Mouse0
    }

    // The host names what is held (keys, mouse buttons, buttons) and sets the axes.
    public static class Input
    {
        public static readonly HashSet<string> Held = new HashSet<string>();
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        static HashSet<string> heldLastFrame = new HashSet<string>();

        internal static void EndFrame()
        {
            heldLastFrame = new HashSet<string>(Held);
        }

        public static bool GetKey(KeyCode key)
        {
            return Held.Contains(key.ToString());
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return GetKey(key) && !heldLastFrame.Contains(key.ToString());
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !GetKey(key) && heldLastFrame.Contains(key.ToString());
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(KeyCode.Mouse0 + button);
        }

        public static bool GetButton(string buttonName)
        {
            return Held.Contains(buttonName);
        }

        public static float GetAxis(string axisName)
        {
            Axes.TryGetValue(axisName, out float value);
            return value;
        }
    }

    // Keeps the parameters set on it; nothing animates, so it is never in a transition.
    public class Animator : Component
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public void SetBool(string name, bool value)
        {
            parameters[name] = value ? 1 : 0;
        }

        public bool GetBool(string name)
        {
            return GetFloat(name) != 0;
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public float GetFloat(string name)
        {
            parameters.TryGetValue(name, out float value);
            return value;
        }

        public bool IsInTransition(int layerIndex)
        {
            return false;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    // Records each sound that it starts in Played, for the host to show.
    public class AudioSource : Component
    {
        public static readonly List<string> Played = new List<string>();
        public AudioClip clip;
        public float volume = 1;

        public void Play()
        {
            Played.Add(gameObject.name + " plays " + clip.name + " at volume " + volume);
        }

        public void PlayOneShot(AudioClip clip)
        {
            Played.Add(gameObject.name + " plays " + clip.name + " once");
        }
    }

    public static class Application
    {
        public static bool HasQuit;

        public static void Quit()
        {
            HasQuit = true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Color color = new Color(1, 1, 1);
    }
}

namespace UnityEngine.SceneManagement
{
    // The scene that the host registered under the name is built at the end of the frame.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Host.pendingScene = sceneName;
        }
    }
}
