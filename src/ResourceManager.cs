/*
 * Loads assets from Resources by path and keeps each successful load in a static dictionary, so
 * later requests for the same path return the cached object without reloading. Failed loads are
 * logged rather than cached, and they are tried again on the next call.
 */
using System.Collections.Generic;
using UnityEngine;

//Resource loading manager that caches loaded objects
public static class ResourceManager
{
    /// <summary>
    /// Keyed by the path as passed in, without the search prefix; cached objects stay referenced
    /// until ClearLoadedAssets runs.
    /// </summary>
    private static Dictionary<string, UnityEngine.Object> _loadedObjects = new Dictionary<string, UnityEngine.Object>();

    //variables that can be changed
    private static string defaultSearchPath = string.Empty;

    public static GameObject GetGameObject( string objectPath )
    {
        UnityEngine.Object obj = GetObject<GameObject>( objectPath );

        if ( obj != null )
        {
            GameObject gameObject = obj as GameObject;

            if ( gameObject == null )
                Debug.LogWarning( objectPath + " could not be converted to a Game Object. (ResourceManager.cs)" );

            return gameObject;
        }

        return null;
    }

    public static T GetObject<T>(string objectPath) where T : UnityEngine.Object
    {
        if ( _loadedObjects.ContainsKey( objectPath ) )
        {
            // A cached object of a different type yields null through "as" instead of being
            // reloaded.
            return _loadedObjects[ objectPath ] as T;
        }

        return LoadObject<T>( objectPath );
    }

    private static T LoadObject<T>( string objectPath ) where T : UnityEngine.Object
    {
        // The prefix is prepended only for the Resources lookup; the cache key stays the bare
        // path.
        string searchPath = defaultSearchPath + objectPath;
        T loadedObject = Resources.Load<T>( searchPath );

        if ( loadedObject != null )
        {
            if ( !_loadedObjects.ContainsKey( objectPath ) )
            {
                _loadedObjects.Add( objectPath, loadedObject );
            }
        }
        else
        {
            Debug.LogWarning( objectPath + " could not be found. Loading failed. (ResourceManager.cs)" );
        }

        return loadedObject;
    }

    public static void ClearLoadedAssets()
    {
        // The cache is cleared first because its references would keep those assets from being
        // freed by UnloadUnusedAssets.
        _loadedObjects.Clear();

        Resources.UnloadUnusedAssets();
    }
}
