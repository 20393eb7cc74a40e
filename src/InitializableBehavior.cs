/*
 * Two start-once base classes, one on MonoBehaviour and one on Odin's SerializedMonoBehaviour.
 * Each runs its abstract setup from Start, or earlier if StartInitialization is called first.
 * Initialized is set before setup runs, so any later call returns without running setup again,
 * including a call made from inside setup.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public abstract class InitializableBehavior : MonoBehaviour, IInitializable
{
    #region Properties
    public bool Initialized { get; private set; }
    #endregion

    #region Methods

    #region Initialization

    protected void Start()
    {
        StartInitialization();
    }

    public void StartInitialization()
    {
        if (Initialized) return;
        // Because the flag is set before the call, an exception thrown in Initialize still leaves
        // the object marked, and setup is not tried again.
        Initialized = true;

        Initialize();
    }

    public abstract void Initialize();
    #endregion
    #endregion
}
public abstract class InitializableSerializedBehavior : SerializedMonoBehaviour, IInitializable
{
    #region Properties
    public bool Initialized { get; private set; }
    #endregion

    #region Methods

    #region Initialization

    protected void Start()
    {
        StartInitialization();
    }

    public void StartInitialization()
    {
        if (Initialized) return;
        // The same guard as in InitializableBehavior, with setup named OnInitialize here.
        Initialized = true;

        OnInitialize();
    }
    /// <summary>
    /// Старт функция, запускается когда стартует <see cref="Component"/>
    /// </summary>
    public abstract void OnInitialize();
    #endregion
    #endregion
}
