// Stand-in for Unity's UnityEngine.SceneManagement: scenes by build index, loaded through the
// builders the host registers with Engine.RegisterScene.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal static readonly Scene DontDestroyOnLoadScene = new Scene("DontDestroyOnLoad", -1);
        static int s_NextHandle;
        readonly int m_Handle;

        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
            m_Handle = ++s_NextHandle;
        }

        public string name { get; }
        public int buildIndex { get; }

        public GameObject[] GetRootGameObjects()
        {
            var scene = this;
            return Engine.Live.Where(g => g.transform.parent == null && g.m_Scene == scene).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) => a.m_Handle == b.m_Handle;
        public static bool operator !=(Scene a, Scene b) => a.m_Handle != b.m_Handle;
        public override bool Equals(object other) => other is Scene s && s == this;
        public override int GetHashCode() => m_Handle;
    }

    public static class SceneManager
    {
        static Scene s_Active;

        internal static void SetActive(Scene scene) => s_Active = scene;

        public static Scene GetActiveScene() => s_Active;

        /// <summary>
        /// The mode argument is ignored in this stub: every load goes through Engine.StartLoad with
        /// the build index alone, unlike Unity, where Single unloads the open scenes and Additive
        /// keeps them.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) => Engine.StartLoad(sceneBuildIndex);
    }
}
