/*
 * Marks a field or property for a scene-picker drawer and carries an optional method name for that
 * drawer to use. The attribute itself only stores the string.
 */
using System;
using UnityEngine;

/// <summary>
/// Pick scene using Editor UI dropwdown menu of all scenes in project. Parameter contains method name that will be invoked,
/// if user wants load scene in Editor, when game is not running. If method will not be found or parameter will be empty, scene will be loaded normally,
/// eg SceneMask.Load(path).
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class SceneAttribute : PropertyAttribute
{
    #region Fields

    /// <summary>
    /// Null when the constructor argument is left out.
    /// </summary>
    public string LoadInPlayModeMethod;

    #endregion

    #region Class lifecycle

    public SceneAttribute(string loadInPlayModeMethod = null)
    {
        LoadInPlayModeMethod = loadInPlayModeMethod;
    }

    #endregion
}
