namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Marks a component whose collider keeps the camera from panning: a touch that starts on it
    /// belongs to the object (an item, the dock...), not to the camera.
    /// </summary>
    public interface ICameraBlocker
    {
    }
}
