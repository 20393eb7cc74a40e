// Stand-in for the Unity player loop, as the host drives it: frames (Start, Update, coroutines,
// LateUpdate, OnGUI, end-of-frame destroys), messages found by reflection, object activation,
// scene builders by build index and application focus. Nothing here is Unity's API: it is the
// host's side of the stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> Live = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> s_Awoken = new HashSet<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> s_Started = new HashSet<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_Pending = new List<MonoBehaviour>();
        static readonly List<AudioSource> s_PendingAudio = new List<AudioSource>();
        static readonly List<KeyValuePair<float, Object>> s_Destroys = new List<KeyValuePair<float, Object>>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        static int s_Building;

        #region Messages
        static MethodInfo Find(Type type, string message)
        {
            if (s_Methods.TryGetValue((type, message), out var method))
                return method;
            for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == message && !m.ContainsGenericParameters);
            return s_Methods[(type, message)] = method;
        }

        /// <summary>Calls the message on the behaviour if it has it; an exception is logged, as Unity does.</summary>
        public static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            var method = Find(behaviour.GetType(), message);
            if (method == null)
                return;
            try
            {
                // The return value is dropped, so a message written as an IEnumerator, such as an
                // IEnumerator Start, only creates its iterator here, unlike Unity, which runs it
                // as a coroutine.
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        static IEnumerable<MonoBehaviour> InTree(GameObject go) =>
            go.m_Components.OfType<MonoBehaviour>().Concat(go.transform.m_Children.SelectMany(c => InTree(c.gameObject)));

        internal static HashSet<MonoBehaviour> ActiveBehaviours(GameObject go) =>
            new HashSet<MonoBehaviour>(InTree(go).Where(b => b.isActiveAndEnabled));

        static void Awake(MonoBehaviour b)
        {
            if (s_Awoken.Add(b))
                Send(b, "Awake");
        }

        internal static void Added(Component component)
        {
            if (component is AudioSource audio && s_Building > 0)
                s_PendingAudio.Add(audio);
            if (!(component is MonoBehaviour b))
                return;
            s_Behaviours.Add(b);
            if (s_Building > 0)
                s_Pending.Add(b);
            else if (b.gameObject.activeInHierarchy)
            {
                Awake(b);
                if (b.isActiveAndEnabled)
                    Send(b, "OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject go, HashSet<MonoBehaviour> before)
        {
            if (s_Building > 0)
                return;
            var all = InTree(go).ToList();
            foreach (var b in all.Where(b => !b.isActiveAndEnabled && before.Contains(b)))
            {
                Send(b, "OnDisable");
                if (!b.gameObject.activeInHierarchy)
                    b.StopAllCoroutines();
            }
            foreach (var b in all.Where(b => b.gameObject.activeInHierarchy && !b.m_Destroyed))
            {
                Awake(b);
                if (b.isActiveAndEnabled && !before.Contains(b))
                    Send(b, "OnEnable");
            }
        }

        internal static void EnabledChanged(Behaviour behaviour, bool wasActive)
        {
            if (!(behaviour is MonoBehaviour b) || s_Building > 0 || !s_Awoken.Contains(b) && !b.gameObject.activeInHierarchy)
                return;
            if (b.isActiveAndEnabled && !wasActive)
            {
                Awake(b);
                Send(b, "OnEnable");
            }
            else if (!b.isActiveAndEnabled && wasActive)
                Send(b, "OnDisable");
        }

        /// <summary>
        /// Runs a build (a scene, an Instantiate): what it adds is awoken only when it is done.
        /// </summary>
        public static void Build(Action build)
        {
            s_Building++;
            try
            {
                build();
            }
            finally
            {
                s_Building--;
            }
            if (s_Building > 0)
                return;
            var pending = s_Pending.ToList();
            s_Pending.Clear();
            foreach (var b in pending.Where(b => !b.m_Destroyed && b.gameObject.activeInHierarchy))
            {
                Awake(b);
                if (b.isActiveAndEnabled)
                    Send(b, "OnEnable");
            }
            var audio = s_PendingAudio.ToList();
            s_PendingAudio.Clear();
            foreach (var source in audio.Where(a => a.playOnAwake && a.isActiveAndEnabled))
                source.Play();
        }
        #endregion

        #region Destroy
        internal static void ScheduleDestroy(Object obj, float delay) =>
            s_Destroys.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
                return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform)
                    DestroyNow(child.gameObject);
                foreach (var component in go.m_Components.ToArray().Reverse())
                    DestroyNow(component);
                go.transform.parent?.m_Children.Remove(go.transform);
                Live.Remove(go);
            }
            else if (obj is MonoBehaviour b)
            {
                if (b.isActiveAndEnabled)
                    Send(b, "OnDisable");
                b.StopAllCoroutines();
                if (s_Awoken.Contains(b))
                    Send(b, "OnDestroy");
                s_Behaviours.Remove(b);
                s_Awoken.Remove(b);
                s_Started.Remove(b);
            }
            if (obj is Component c && !(obj is Transform && !c.gameObject.m_Destroyed))
                c.gameObject.m_Components.Remove(c);
            obj.m_Destroyed = true;
        }
        #endregion

        #region Scenes
        static readonly Dictionary<int, (string Name, Action Build)> s_Scenes = new Dictionary<int, (string, Action)>();
        static readonly List<AsyncOperation> s_Loading = new List<AsyncOperation>();

        /// <summary>The host registers the builder of each scene in the build settings.</summary>
        public static void RegisterScene(int buildIndex, string name, Action build) => s_Scenes[buildIndex] = (name, build);

        internal static AsyncOperation StartLoad(int buildIndex)
        {
            if (!s_Scenes.ContainsKey(buildIndex))
                throw new ArgumentException($"Scene with build index {buildIndex} is not in the build settings");
            var operation = new AsyncOperation(buildIndex);
            s_Loading.Add(operation);
            return operation;
        }

        /// <summary>Replaces the open scenes by the scene of that build index at once.</summary>
        public static void LoadScene(int buildIndex)
        {
            var scene = s_Scenes[buildIndex];
            foreach (var root in Live.Where(g => g.transform.parent == null && g.m_Scene != SceneManagement.Scene.DontDestroyOnLoadScene).ToList())
                DestroyNow(root);
            SceneManagement.SceneManager.SetActive(new SceneManagement.Scene(scene.Name, buildIndex));
            Build(scene.Build);
        }

        static void ProgressLoads()
        {
            foreach (var operation in s_Loading.ToList())
            {
                // Progress rises by 0.3 a frame and holds at 0.9, so a load reads 0.3, 0.6 and 0.9
                // over three frames, and the scene is built and the operation completed on the
                // fourth; in Unity the time follows the real loading.
                if (operation.progress < 0.9f)
                {
                    operation.progress = Mathf.Min(0.9f, operation.progress + 0.3f);
                    continue;
                }
                s_Loading.Remove(operation);
                LoadScene(operation.BuildIndex);
                operation.Complete();
            }
        }
        #endregion

        #region Frames
        /// <summary>Runs one frame of the player loop, of that many unscaled seconds.</summary>
        public static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            ProgressLoads();
            foreach (var b in s_Behaviours.ToList().Where(b => b.isActiveAndEnabled && !s_Started.Contains(b)))
            {
                if (b.isActiveAndEnabled && s_Started.Add(b))
                    Send(b, "Start");
            }
            // No FixedUpdate is sent and OnGUI runs once per frame here, unlike Unity, which calls
            // FixedUpdate as often as its fixed timestep needs and OnGUI once for each GUI event.
            Each("Update");
            foreach (var b in s_Behaviours.ToList())
                foreach (var coroutine in b.m_Coroutines.ToList())
                    if (coroutine.Ready())
                        coroutine.Step();
            Each("LateUpdate");
            Each("OnGUI");
            foreach (var pending in s_Destroys.Where(p => p.Key <= Time.time).ToList())
            {
                s_Destroys.Remove(pending);
                DestroyNow(pending.Value);
            }
            Input.EndFrame();
        }

        static void Each(string message)
        {
            foreach (var b in s_Behaviours.ToList())
                if (b.isActiveAndEnabled && s_Started.Contains(b))
                    Send(b, message);
        }

        /// <summary>The player gives the application focus or takes it away.</summary>
        public static void SendFocus(bool focus)
        {
            foreach (var b in s_Behaviours.ToList().Where(b => b.isActiveAndEnabled))
                Send(b, "OnApplicationFocus", focus);
        }

        /// <summary>Destroys everything and forgets the scenes, as a new start of the player.</summary>
        public static void Reset()
        {
            foreach (var go in Live.Where(g => g.transform.parent == null).ToList())
                DestroyNow(go);
            s_Scenes.Clear();
            s_Loading.Clear();
            s_Destroys.Clear();
            s_Pending.Clear();
            s_PendingAudio.Clear();
            SceneManagement.SceneManager.SetActive(default);
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
        }
        #endregion
    }
}
