// Stand-in for the Android native plugin's SA_Singleton: the instance is made on first access, on a
// new GameObject that survives scene loads.
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour, new() {
    static T _instance;

    public static T instance {
        get {
            if (_instance == null) {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<T>();
            }
            return _instance;
        }
    }
}
