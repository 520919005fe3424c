/*
 * Gives a MonoBehaviour type T a single instance, found or created on first use through mInstance.
 */
using UnityEngine;

public class DSingleton<T> : MonoBehaviour where T : DSingleton<T>
{
    static T _mInstance;
    protected static DSingleton<T> mInstance
    {
        get
        {
            // On first access it adopts a single scene object of type T and renames it after T. If
            // several are found, all are destroyed after an error log; then, as when none is
            // found, a new persistent GameObject carrying T is created. An adopted scene object is
            // not marked DontDestroyOnLoad.
            if (!_mInstance)
            {
                T[] aArr = FindSceneObjectsOfType(typeof(T)) as T[];
                if (aArr.Length > 0)
                {
                    if (aArr.Length == 1)
                    {
                        _mInstance = aArr[0];
                        _mInstance.gameObject.name = typeof(T).Name;
                        return _mInstance;
                    }
                    Debug.LogError("You have more than one " + typeof(T).Name + " in the scene. You only need 1, it's a singleton!");
                    foreach (T _Instance in aArr)
                        Destroy(_Instance.gameObject);
                }
                GameObject aGO = new GameObject(typeof(T).Name, typeof(T));
                _mInstance = aGO.GetComponent<T>();
                DontDestroyOnLoad(aGO);
            }

            return _mInstance;
        }
        // Assigning a value that is not a T stores null through the as cast.
        set { _mInstance = value as T; }
    }

}
