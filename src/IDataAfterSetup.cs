/// <summary>
/// Declares a single hook, AfterSetup, for data types to implement.
/// </summary>
public interface IDataAfterSetup
{
    void AfterSetup();
}
