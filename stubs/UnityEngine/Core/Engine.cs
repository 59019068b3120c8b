// Stand-in for the Unity engine: the player loop (object registry, message order, destroy, frame stepping) and the host API.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace UnityEngine.StandIn
{
    public static class Engine
    {
        public const float Step60 = 1f / 60f;
        static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> monos = new List<MonoBehaviour>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        static readonly Queue<MonoBehaviour> startQueue = new Queue<MonoBehaviour>();
        static readonly List<(Object obj, float time)> doomed = new List<(Object, float)>();
        static readonly List<Task> background = new List<Task>();
        static float fixedAccum;
        public static bool QuitRequested { get; internal set; }
        public static event Action EndOfFrame;

        public static void RegisterScene(string name, params Type[] roots) => SceneLoader.Register(name, roots);

        public static void LoadScene(string name) => SceneLoader.LoadNow(SceneLoader.Find(name));

        public static GameObject CreatePersistent(Type type)
        {
            GameObject go = SceneLoader.MakeRoot(type);
            go.persistent = true;
            return go;
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Step60);
            for (int i = 0; i < frames && !QuitRequested; i++)
                Step();
        }

        // Background work (web transfers) started in a frame is finished before the next frame runs, so runs repeat.
        public static void Track(Task task)
        {
            lock (background)
                background.Add(task);
        }

        public static void Step()
        {
            Task[] work;
            lock (background)
            {
                work = background.ToArray();
                background.Clear();
            }
            if (work.Length > 0)
                Task.WaitAny(Task.WhenAll(work), Task.Delay(30000));
            // Each frame advances a fixed sixtieth of a second, however long it took in wall time.
            // In Unity, deltaTime follows the real frame duration.
            Time.Advance(Step60);
            RunStarts();
            fixedAccum += Time.deltaTime;
            while (fixedAccum >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedAccum -= Time.fixedDeltaTime;
                Time.inFixed = true;
                Broadcast("FixedUpdate");
                Physics2D.Simulate();
                Coroutines.Resume(Coroutines.Phase.Fixed);
                Time.inFixed = false;
            }
            Broadcast("Update");
            Coroutines.Resume(Coroutines.Phase.Update);
            Broadcast("LateUpdate");
            Cull();
            Coroutines.Resume(Coroutines.Phase.EndOfFrame);
            // Destroy calls due this frame take effect only here, after LateUpdate, culling and
            // the end-of-frame coroutines. Unity performs deferred destruction after the Update
            // loop but before rendering.
            for (int i = 0; i < doomed.Count; i++)
            {
                if (doomed[i].time <= Time.time)
                {
                    Object o = doomed[i].obj;
                    doomed.RemoveAt(i--);
                    DestroyNow(o);
                }
            }
            SceneLoader.EndFrame();
            Input.EndFrame();
            EndOfFrame?.Invoke();
            Compact();
        }

        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in monos.ToArray())
            {
                if (!mb.destroyed && mb.awoken)
                    Messages.Send(mb, "OnApplicationPause", paused);
            }
        }

        public static void ApplicationQuit()
        {
            foreach (MonoBehaviour mb in monos.ToArray())
            {
                if (!mb.destroyed && mb.awoken)
                    Messages.Send(mb, "OnApplicationQuit", null);
            }
            // Then every live object is disabled and destroyed, as the player does on quitting.
            foreach (GameObject go in Roots())
                DestroyNow(go);
        }

        public static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed)
                    yield return go;
            }
        }

        public static IEnumerable<GameObject> Roots()
        {
            foreach (GameObject go in LiveObjects())
            {
                if (go.transform.parent == null)
                    yield return go;
            }
        }

        public static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            foreach (GameObject go in LiveObjects())
            {
                if (!includeInactive && !go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    yield return go;
                foreach (Component c in go.components.ToArray())
                {
                    if (type.IsInstanceOfType(c) && !c.destroyed)
                        yield return c;
                }
            }
        }

        public static Object FindLive(string typeName)
        {
            Type t = TypeFinder.Find(typeName);
            if (t == null)
                return null;
            foreach (Object o in FindAll(t, false))
                return o;
            foreach (Object o in FindAll(t, true))
                return o;
            return null;
        }

        internal static void Register(GameObject go) => objects.Add(go);

        internal static void Attach(Component c)
        {
            if (c is Collider2D col)
                colliders.Add(col);
            if (c is MonoBehaviour mb)
            {
                monos.Add(mb);
                Refresh(mb);
            }
        }

        internal static void MakeLive(GameObject root)
        {
            List<GameObject> tree = new List<GameObject>();
            Subtree(root.transform, tree);
            foreach (GameObject go in tree)
            {
                if (go.live || go.destroyed)
                    continue;
                go.live = true;
                objects.Add(go);
                foreach (Component c in go.components)
                {
                    if (c is Collider2D col)
                        colliders.Add(col);
                    if (c is MonoBehaviour mb)
                        monos.Add(mb);
                }
            }
            RefreshTree(root);
        }

        internal static void Subtree(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform c in t.children)
                Subtree(c, list);
        }

        internal static void RefreshTree(GameObject root)
        {
            if (!root.live)
                return;
            List<GameObject> tree = new List<GameObject>();
            Subtree(root.transform, tree);
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Behaviour b)
                        b.Refresh();
                }
            }
        }

        internal static void Refresh(MonoBehaviour b)
        {
            GameObject go = b.gameObject;
            if (b.destroyed || go == null || !go.live)
                return;
            bool active = go.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Messages.Send(b, "Awake", null);
                if (b.destroyed || !go.activeInHierarchy)
                    return;
            }
            bool want = active && b.enabled;
            if (want && !b.onEnabled)
            {
                b.onEnabled = true;
                if (!b.started && !b.startQueued)
                {
                    b.startQueued = true;
                    startQueue.Enqueue(b);
                }
                Messages.Send(b, "OnEnable", null);
            }
            else if (!want && b.onEnabled)
            {
                b.onEnabled = false;
                Messages.Send(b, "OnDisable", null);
            }
            if (!active)
                Coroutines.StopAll(b);
        }

        static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                MonoBehaviour b = startQueue.Dequeue();
                b.startQueued = false;
                if (b.destroyed || !b.onEnabled || b.started)
                    continue;
                b.started = true;
                Messages.Send(b, "Start", null);
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in monos.ToArray())
            {
                if (b.started && b.onEnabled && !b.destroyed && Messages.Has(b, message))
                    Messages.Send(b, message, null);
            }
        }

        // Rendering: a Renderer whose position leaves the main camera's rectangle sends OnBecameInvisible to its object's scripts, once per leave.
        static void Cull()
        {
            foreach (GameObject go in LiveObjects())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is Renderer r) || c.destroyed)
                        continue;
                    bool was = r.seen;
                    Vector3 v = Camera.main.WorldToViewportPoint(go.transform.position);
                    // Visibility here means only that the object's position lies inside the main
                    // camera's viewport. Unity judges a renderer by its bounds against every
                    // camera, the scene view included. Unity also sends OnBecameVisible, which
                    // this loop never does.
                    r.seen = r.enabled && go.activeInHierarchy && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f;
                    if (was && !r.seen && go.activeInHierarchy)
                        go.SendMessage("OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float t) => doomed.Add((obj, Time.time + Math.Max(0f, t)));

        public static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is Transform tr)
                obj = tr.gameObject;
            if (obj is GameObject go)
            {
                List<GameObject> tree = new List<GameObject>();
                Subtree(go.transform, tree);
                List<MonoBehaviour> scripts = new List<MonoBehaviour>();
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components)
                    {
                        if (c is MonoBehaviour mb)
                            scripts.Add(mb);
                    }
                }
                foreach (MonoBehaviour mb in scripts)
                    Disable(mb);
                foreach (MonoBehaviour mb in scripts)
                    Kill(mb);
                go.transform.parent?.children.Remove(go.transform);
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components)
                        c.destroyed = true;
                }
            }
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    Disable(mb);
                    Kill(mb);
                }
                comp.destroyed = true;
                comp.gameObject?.components.Remove(comp);
            }
            else
            {
                if (obj is ScriptableObject)
                {
                    Messages.Send(obj, "OnDisable", null);
                    Messages.Send(obj, "OnDestroy", null);
                }
                obj.destroyed = true;
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (mb.onEnabled)
            {
                mb.onEnabled = false;
                Messages.Send(mb, "OnDisable", null);
            }
        }

        static void Kill(MonoBehaviour mb)
        {
            Coroutines.StopAll(mb);
            if (mb.awoken && !mb.destroyed)
                Messages.Send(mb, "OnDestroy", null);
            mb.destroyed = true;
        }

        internal static void DestroyScene()
        {
            foreach (GameObject go in Roots())
            {
                if (!go.persistent)
                    DestroyNow(go);
            }
            doomed.RemoveAll(d => d.obj.destroyed);
            Compact();
        }

        static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            monos.RemoveAll(o => o.destroyed);
            colliders.RemoveAll(o => o.destroyed);
        }
    }
}
