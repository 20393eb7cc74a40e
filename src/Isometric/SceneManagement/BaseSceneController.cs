/*
 * Runs a scene switch as a coroutine. It plays the show effect, records and unloads the current
 * scene, and animates progress toward one half. It then starts loading the target scene and maps
 * its progress onto the second half. Finally it hides the effect, fires a shared static callback
 * and destroys itself. DontDestroyOnLoad keeps the loader alive through the single-mode load.
 * Subclasses supply loading, unloading, the wait condition and the effects; the other hooks are
 * optional.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using CorouTween;
using Isometric.Management;

namespace Isometric.SceneManagement
{
    public abstract class BaseSceneController : MonoBehaviour
    {
        public delegate void SceneControllerCallback();
        /// <summary>
        /// Static, so it is shared by all scene controllers. Each one subscribes in Awake, and the
        /// outgoing loader invokes it once the new scene has replaced the old one, notifying the
        /// new scene's controllers.
        /// </summary>
        protected static SceneControllerCallback OnPreviousSceneDestroyed = () => { };

        protected static string m_PreviousScene = null;

        abstract protected bool ContinueOperationConditions(AsyncOperation operation);

        abstract protected void UnloadScene(Scene scene);

        abstract protected AsyncOperation LoadSceneOperation(int build_index, LoadSceneMode mode);

        abstract protected CTween ShowSceneEffect();
        abstract protected CTween HideSceneEffect();

        protected virtual void Awake()
        {
            OnPreviousSceneDestroyed += PreviousSceneIsDestroyed;
        }

        [ContextMenu("Reload scene")]
        public virtual void ReloadCurrentScene()
        {
            var current_scene = SceneManager.GetActiveScene();
            LoadAsync(current_scene.buildIndex);
        }

        public void LoadAsync(int scene_build_index)
        {
            // The loader unsubscribes before loading, so its own invocation of the callback
            // reaches only the incoming scene's controllers.
            OnPreviousSceneDestroyed -= PreviousSceneIsDestroyed;
            StartCoroutine(LoadLevelAsync(scene_build_index));
        }

        protected virtual IEnumerator LoadLevelAsync(int scene_build_index)
        {
            OnBeginNextSceneLoading();

            // Without this, the single-mode load below would destroy this object and stop the
            // coroutine.
            DontDestroyOnLoad(gameObject);
            yield return ShowSceneEffect();
            var active_scene = SceneManager.GetActiveScene();
            // Static, so controllers in the next scene can read which scene came before.
            m_PreviousScene = active_scene.name;

            UnloadScene(active_scene);
            OnUnloadThisScene();

            float progress = .5f;
            yield return CTween.Do(0, .5f, 1f, ViewProgress);

            AsyncOperation operation = LoadSceneOperation(scene_build_index, LoadSceneMode.Single);

            // Polls once per frame until the subclass condition says the operation may continue.
            while (ContinueOperationConditions(operation) == false)
            {
                // Maps load progress p onto the upper half of the range: value = p * 0.5 + 0.5, so
                // p = 0.4 shows 0.7.
                ViewProgress(operation.progress * progress + 1 - progress);
                yield return null;
            }

            ViewProgress(1f);
            OnSceneIsReady(operation);
        }

        protected virtual void OnSceneIsReady(AsyncOperation operation)
        {
            StartCoroutine(HideAndDestroyLoader());
        }

        protected IEnumerator HideAndDestroyLoader()
        {
            yield return HideSceneEffect();
            ViewProgress(1f);
            // Invoked only after the hide effect finishes, so the new scene's controllers are
            // notified once the loader is out of view.
            OnPreviousSceneDestroyed();
            Destroy(gameObject);
        }

        protected virtual void ViewProgress(float value)
        {

        }

        protected virtual void OnBeginNextSceneLoading()
        {

        }

        protected virtual void PreviousSceneIsDestroyed()
        {

        }

        protected virtual void OnUnloadThisScene()
        {
            // Frees assets that are no longer referenced once the old scene is let go.
            Resources.UnloadUnusedAssets();
        }
    }
}
