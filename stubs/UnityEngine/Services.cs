// Stand-in for the Unity engine's scenes, application, screen, quality settings, UI text and
// events: they keep and report what was asked of them. Not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// Only logs and records the URL in StandIn.openedURLs, unlike Unity, which hands the URL
        /// to the system to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
            StandIn.openedURLs.Add(url);
        }

        /// <summary>
        /// Only logs and sets StandIn.quitRequested, unlike Unity, which closes the running player.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            StandIn.quitRequested = true;
        }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; set; }

        /// <summary>
        /// A fixed list of three modes, unlike Unity, which reports the modes that the display
        /// supports.
        /// </summary>
        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1600, height = 900 },
            new Resolution { width = 1920, height = 1080 }
        };

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void Reset() => SetResolution(1920, 1080, true);

        static Screen() => Reset();
    }

    public static class QualitySettings
    {
        static int level;

        public static int vSyncCount { get; set; }

        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;

        internal static void Reset() => level = vSyncCount = 0;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static int active;

        /// <summary>The host sets how many scenes the build holds.</summary>
        public static int sceneCountInBuildSettings { get; set; } = 1;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        /// <summary>
        /// A valid index becomes the active scene at once and no objects are unloaded, unlike
        /// Unity, which loads the scene during the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= sceneCountInBuildSettings)
            {
                Debug.LogError("Cannot load scene: build index " + sceneBuildIndex + " is out of range.");
                return;
            }
            active = sceneBuildIndex;
        }

        public static void LoadSceneAsync(int sceneBuildIndex) => LoadScene(sceneBuildIndex);

        internal static void Reset()
        {
            active = 0;
            sceneCountInBuildSettings = 1;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { }
}

namespace TMPro
{
    using UnityEngine;

    public class TextMeshProUGUI : Behaviour { }

    public class TMP_Dropdown : Behaviour
    {
        public List<string> options = new List<string>();
        public int value;
        /// <summary>The text that the closed dropdown shows.</summary>
        public string captionText;

        public void ClearOptions() => options.Clear();
        public void AddOptions(List<string> options) => this.options.AddRange(options);
        public void RefreshShownValue() => captionText = value >= 0 && value < options.Count ? options[value] : "";
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase { }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
    }
}
