/// <summary>
/// Contract for objects that hand out and take back their state as a FieldDataRepository.
/// </summary>
public interface IStoredData
{
    #region Methods
    FieldDataRepository GetData();

    void SetData(FieldDataRepository repository);
    #endregion
}
