using UnityEngine;

/// <summary>
/// Provides access to the current Camera.main Camera.
/// Work around for the fact that Camera.main is O(N) of scene objects, and that becomes a performance issue
/// when we need the camera every frame.  This assumes we don't need to hold onto multiple cameras in open
/// scenes at once but is fine with us reloading the camera on every scene load.
/// </summary>
public static class  CameraCache
{
    private static Camera cachedCamera;
    public static Camera Main
    {
        get {
            // Unity-destroyed cameras compare equal to null, so a scene change triggers a fresh
            // Camera.main lookup.
            if (cachedCamera == null)
            {
                return Refresh(Camera.main);
            }

            return cachedCamera;
        }
    }
    /// <summary>
    /// Passing null clears the cache and forces a new lookup on the next Main access.
    /// </summary>
    public static Camera Refresh(Camera newMain)
    {
        return cachedCamera = newMain;
    }
}
