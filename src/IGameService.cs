/// <summary>
/// A service held by ServiceCenter, initialized with the others when it is enabled.
/// </summary>
public interface IGameService
{
    void Init();
}

/// <summary>
/// Marks an object that TrackingService can hold callbacks for.
/// </summary>
public interface ITracking
{
}
