// The host-facing side of the engine stand-in: paths, scene loading and the frame loop (no Unity counterpart).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static string s_persistentDataPath = "", s_streamingAssetsPath = "", s_resourcesPath = "";
        internal static string s_pendingScene;
        internal static bool s_building;
        internal static readonly List<string> s_sceneNames = new List<string>();

        /// <summary>Where Debug and Application.OpenURL print.</summary>
        public static Action<string> Output = Console.WriteLine;

        /// <summary>Builds the named scene (creates its objects); Awake runs once it returns.</summary>
        public static Action<string> SceneBuilder;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        public static int FrameCount => Time.frameCount;

        /// <summary>Sets the paths and reads the saved PlayerPrefs.</summary>
        public static void Init(string persistentDataPath, string streamingAssetsPath, string resourcesPath)
        {
            s_persistentDataPath = persistentDataPath;
            s_streamingAssetsPath = streamingAssetsPath;
            s_resourcesPath = resourcesPath;
            Directory.CreateDirectory(persistentDataPath);
            PlayerPrefs.Load();
        }

        /// <summary>Loads a scene at once (the first one); later loads come from Application.LoadLevel.</summary>
        public static void LoadScene(string name) => Load(name, false);

        /// <summary>Sets fields of target (private [SerializeField] ones too) from a JSON object, as the asset loader does.</summary>
        public static void SetFields(object target, string json)
        {
            using JsonDocument doc = JsonDocument.Parse(json);
            JsonAssets.SetFields(target, doc.RootElement, null);
        }

        /// <summary>One frame of 1/60 s.</summary>
        public static void Step()
        {
            Time.BeginFrame();
            for (bool again = true; again;)
            {
                again = false;
                foreach (MonoBehaviour mb in MonoBehaviour.s_all.ToArray())
                    if (!mb.m_started && mb.m_awoken && mb.m_enabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy)
                    {
                        mb.RunStart();
                        again = true;
                    }
            }
            CallAll("FixedUpdate");
            PhysicsRuntime.Step(Time.deltaTime);
            CallAll("Update");
            CoroutineRunner.Resume(false);
            CallAll("LateUpdate");
            GuiRuntime.BeginFrame();
            CallAll("OnGUI");
            GuiRuntime.EndFrame();
            CoroutineRunner.Resume(true);
            Object.ProcessPendingDestroys();
            if (s_pendingScene != null) Load(s_pendingScene, true);
            InputRuntime.EndFrame();
        }

        static void CallAll(string callback)
        {
            foreach (MonoBehaviour mb in MonoBehaviour.s_all.ToArray())
                if (mb.m_started && mb.m_enabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy) mb.Call(callback);
        }

        /// <summary>Destroys all but DontDestroyOnLoad objects, builds the scene, then runs Awake/OnEnable (and OnLevelWasLoaded).</summary>
        static void Load(string name, bool notify)
        {
            s_pendingScene = null;
            foreach (GameObject go in GameObject.s_scene.ToArray())
                if (!go.m_destroyed && go.transform.parent == null && !go.m_dontDestroyOnLoad) go.DestroyTree();
            Time.OnLevelLoaded();
            if (!s_sceneNames.Contains(name)) s_sceneNames.Add(name);
            Application.loadedLevelName = name;
            s_building = true;
            try
            {
                SceneBuilder?.Invoke(name);
            }
            finally
            {
                s_building = false;
            }
            foreach (MonoBehaviour mb in MonoBehaviour.s_all.ToArray())
                if (!mb.m_awoken && !mb.m_destroyed && mb.gameObject.activeInHierarchy) mb.Activate();
            if (!notify) return;
            foreach (MonoBehaviour mb in MonoBehaviour.s_all.ToArray())
                if (mb.m_awoken && !mb.m_destroyed && mb.gameObject.activeInHierarchy)
                    mb.CallMethod(MonoBehaviour.FindMethod(mb.GetType(), "OnLevelWasLoaded", 1), Application.loadedLevel);
        }
    }
}
