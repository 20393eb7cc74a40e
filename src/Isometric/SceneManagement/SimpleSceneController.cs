/*
 * Generic scene controller that loads by build index with SceneManager.LoadSceneAsync, waits for
 * the operation to finish, and ties the loading hooks to a managers controller. The sealed hooks
 * start the game once, when the previous scene's loader reports it is gone. They end it once, when
 * this controller starts loading the next scene. Each hook is guarded by its own flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using CorouTween;
using Isometric.Management;

namespace Isometric.SceneManagement
{
    public abstract class SimpleSceneController<T> : BaseSceneController where T : ManagersController
    {
        [SerializeField] protected T m_ManagersController;

        bool m_GameIsStarted;
        bool m_GameIsEnded;

        #region overried

        protected override AsyncOperation LoadSceneOperation(int build_index, LoadSceneMode mode)
        {
            return SceneManager.LoadSceneAsync(build_index, mode);
        }

        /// <summary>
        /// Left empty because the single-mode load replaces the old scene by itself.
        /// </summary>
        protected override void UnloadScene(Scene scene)
        {

        }

        protected override bool ContinueOperationConditions(AsyncOperation operation)
        {
            // Waits for isDone, so the scene is fully loaded before the loader goes on.
            return operation.isDone;
        }

        protected override void Awake()
        {
            base.Awake();
        }

        #endregion
        protected sealed override void PreviousSceneIsDestroyed()
        {
            if (m_GameIsStarted) return;
            m_GameIsStarted = true;
            m_ManagersController.StartTheGame();
        }

        protected sealed override void OnBeginNextSceneLoading()
        {
            if (m_GameIsEnded) return;
            m_GameIsEnded = true;
            m_ManagersController.EndTheGame();
        }
    }
}
