/// <summary>
/// Contract pairing a StartInitialization call with an Initialized flag callers can poll.
/// </summary>
public interface IInitializable
{
    #region Properties
    bool Initialized { get; }
    #endregion

    #region Methods
    void StartInitialization();
    #endregion
}
