// Stand-in for the Unity engine's parts and services that src/ calls: animation, colliders, sound,
// rendering placeholders, the camera, UI text and images, video, the clock, logging, the
// application, stored prefs and scene loading. What a player would see or hear is printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public enum SystemLanguage { English, Korean }

    public static class Time
    {
        /// <summary>The game clock: every frame moves it on by Engine.FrameTime.</summary>
        public static float time => (float)(Engine.frame * Engine.FrameTime);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message?.ToString());
        public static void LogError(object message) => Engine.Print("Error: " + message);
        public static void LogException(Exception exception) =>
            Engine.Print("Exception: " + exception.GetType().Name + ": " + exception.Message);
    }

    public static class Application
    {
        /// <summary>Follows the machine's UI culture: Korean for ko, English otherwise.</summary>
        public static SystemLanguage systemLanguage =>
            CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ko" ? SystemLanguage.Korean : SystemLanguage.English;

        public static void Quit()
        {
            Engine.HasQuit = true;
            Engine.Print("app quit");
        }

        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
    }

    /// <summary>A key store that lasts the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void Save() { }
        public static void DeleteAll() => ints.Clear();
    }

    public class AnimationState
    {
        public float time;
        public bool enabled;
    }

    public class Animation : Component
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        /// <summary>Placeholder art: every clip name has a state.</summary>
        public AnimationState this[string clip]
        {
            get
            {
                if (!states.TryGetValue(clip, out AnimationState state)) states[clip] = state = new AnimationState();
                return state;
            }
        }

        public void Play(string clip)
        {
            this[clip].time = 0f;
            this[clip].enabled = true;
            Engine.Print(name + " plays " + clip);
        }

        /// <summary>Would pose the model from the clip states; there is no model to pose.</summary>
        public void Sample() { }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip, float volumeScale) => Engine.Print("sound: " + clip?.name);
    }

    public class Material : Object { }

    public class MeshRenderer : Component
    {
        Material materialValue;

        public Material material
        {
            get => materialValue;
            set
            {
                materialValue = value;
                Engine.Print(name + " material: " + value?.name);
            }
        }
    }

    public class Sprite : Object { }

    public class Camera : Component
    {
        public static Camera main =>
            GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class Canvas : Component
    {
        public Camera worldCamera;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Each scene's objects are made by the builder that the host registered under its name.</summary>
        public static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();

        public static void LoadScene(string sceneName)
        {
            if (!Builders.TryGetValue(sceneName, out Action build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: it is not registered.");
                return;
            }
            foreach (GameObject go in Engine.objects.Where(o => !o.IsKept).ToArray()) Object.Destroy(go);
            Engine.Scene = sceneName;
            Engine.Print("scene loaded: " + sceneName);
            Engine.loading = true;
            try { build(); }
            finally { Engine.loading = false; }
            foreach (GameObject go in Engine.objects.Where(o => o.transform.parent is null).ToArray()) Engine.Awake(go);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        string textValue = string.Empty;
        public Color color;

        public string text
        {
            get => textValue;
            set
            {
                if (textValue == value) return;
                textValue = value;
                Engine.Print(name + ": " + value);
            }
        }
    }

    public class Image : Component
    {
        Sprite spriteValue;
        public Color color;

        public Sprite sprite
        {
            get => spriteValue;
            set
            {
                spriteValue = value;
                Engine.Print(name + " image: " + value?.name);
            }
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object { }

    public class VideoPlayer : Component
    {
        public VideoClip clip;
    }
}
