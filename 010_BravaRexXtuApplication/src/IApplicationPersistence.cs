namespace BravaRex.XtuApplication
{
    /// <summary>
    /// Application-controlled persistence: resolving it re-applies the saved runtime changes and records new
    /// ones; it saves them when the service shuts down.
    /// </summary>
    public interface IApplicationPersistence
    {
    }
}
