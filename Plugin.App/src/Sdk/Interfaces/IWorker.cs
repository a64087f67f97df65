namespace Plugin.Sdk.Interfaces
{
    /// <summary>
    /// A background job that runs for the plug-in's lifetime.
    /// </summary>
    public interface IWorker
    {
    }
}
