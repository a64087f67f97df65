namespace Plugin.Sdk.Interfaces
{
    /// <summary>
    /// Fixed identifiers of the plug-in; nothing here reads them yet.
    /// </summary>
    public interface IGeneralConstantsService
    {
    }
}
