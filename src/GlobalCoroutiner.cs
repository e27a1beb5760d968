// Runs coroutines that must outlive scene loads and their starters: lives on its own DontDestroyOnLoad object.
using UnityEngine;

public class GlobalCoroutiner : MonoBehaviour {

    static GlobalCoroutiner instance;

    public static GlobalCoroutiner Instance {
        get {
            if (instance == null) {
                GameObject go = new GameObject("GlobalCoroutiner");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<GlobalCoroutiner>();
            }
            return instance;
        }
    }
}
