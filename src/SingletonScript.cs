/*
 * Lazily finds the one scene object of type T and caches it, calling Util.FatalError when several
 * exist.
 */
using UnityEngine;

public class SingletonScript
{
}
public class SingletonScript<T> : Script where T : UnityEngine.Object
{
    static T instance;
    public static T i
    {
        get
        {
            if (instance != null)
                return instance;
            var found = FindObjectsOfType<T>();
            if (found.Length > 1)
                Util.FatalError("More than one " + typeof(T) + " is in the scene!");
            instance = found[0];
            return instance;
        }
    }

    public void OnLevelWasLoaded()
    {
        // Clearing the cache makes the next access search the newly loaded scene.
        instance = null;
    }
}
