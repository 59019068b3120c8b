// Stand-in for the Unity engine: SceneManager and Scene, loading scenes from the host's scene table.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }

        /// <summary>
        /// Only the active scene counts as loaded here, while Unity also counts other scenes loaded
        /// additively.
        /// </summary>
        public bool isLoaded => name != null && SceneManager.GetActiveScene().name == name;

        public bool IsValid() => name != null;
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => SceneLoader.active;

        /// <summary>
        /// The mode is ignored: Additive loads replace the scene as Single does, unlike Unity,
        /// which keeps the scenes already loaded.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            SceneLoader.Queue(SceneLoader.Find(sceneName), true);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            SceneLoader.Queue(SceneLoader.Find(sceneBuildIndex), true);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return SceneLoader.Queue(SceneLoader.Find(sceneName));
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return SceneLoader.Queue(SceneLoader.Find(sceneBuildIndex));
        }

        /// <summary>
        /// The scene argument is ignored and an already finished operation is returned; Unity
        /// unloads the given scene.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene) => SceneLoader.Done();
    }
}

namespace UnityEngine.StandIn
{
    using UnityEngine.SceneManagement;

    internal static class SceneLoader
    {
        internal sealed class Entry
        {
            public string name;
            public int index;
            public Type[] roots;
        }

        sealed class LoadOperation : AsyncOperation
        {
            public Entry entry;
            public int frames;

            public void Tick()
            {
                progressValue = Math.Min(0.9f, progressValue + 0.45f);
            }

            public void Finish()
            {
                Complete();
            }
        }

        internal static readonly List<Entry> table = new List<Entry>();
        static readonly List<LoadOperation> pending = new List<LoadOperation>();
        internal static Scene active = new Scene { name = "", buildIndex = -1 };
        internal static readonly Dictionary<string, Object> made = new Dictionary<string, Object>();

        internal static void Register(string name, Type[] roots)
        {
            table.Add(new Entry { name = name, index = table.Count, roots = roots });
        }

        internal static Entry Find(string name)
        {
            Entry e = table.Find(x => x.name == name || x.name == System.IO.Path.GetFileNameWithoutExtension(name ?? ""));
            if (e == null)
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            return e;
        }

        internal static Entry Find(int index)
        {
            if (index >= 0 && index < table.Count)
                return table[index];
            Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings");
            return null;
        }

        internal static AsyncOperation Done()
        {
            LoadOperation op = new LoadOperation();
            op.Finish();
            return op;
        }

        internal static AsyncOperation Queue(Entry e, bool now = false)
        {
            if (e == null)
                return null;
            LoadOperation op = new LoadOperation { entry = e, frames = now ? 1 : 0 };
            if (now)
                op.Tick();
            pending.Add(op);
            return op;
        }

        internal static void EndFrame()
        {
            foreach (LoadOperation op in pending.ToArray())
            {
                op.Tick();
                if (op.progress >= 0.9f && op.allowSceneActivation && ++op.frames > 1)
                {
                    pending.Remove(op);
                    LoadNow(op.entry);
                    op.Finish();
                    return;
                }
            }
        }

        internal static void LoadNow(Entry e)
        {
            if (e == null)
                return;
            Engine.DestroyScene();
            active = new Scene { name = e.name, buildIndex = e.index };
            made.Clear();
            List<Component> roots = new List<Component>();
            foreach (Type t in e.roots)
            {
                Component c = new GameObject(t.Name, false).AddComponent(t);
                made["@" + t.FullName] = c;
                roots.Add(c);
            }
            foreach (Component c in roots)
                AssetFiller.FillNulls(c, c.gameObject, made, 0);
            foreach (Component c in roots)
                Engine.MakeLive(c.gameObject);
            made.Clear();
        }

        internal static GameObject MakeRoot(Type t)
        {
            GameObject go = new GameObject(t.Name, false);
            AssetFiller.FillNulls(go.AddComponent(t), go, made, 0);
            Engine.MakeLive(go);
            return go;
        }
    }
}
