/// <summary>
/// Holds static build settings; SendBuildLogs returns true regardless of any other state.
/// </summary>
public static class Globals
{
    #region Fields
    private static readonly bool m_SendBuildLogsInEditor;
    #endregion

    #region Properties
    public static bool SendBuildLogs
    {
        get
        {
            return true;
        }
    }
    #endregion
}
