/*
 * Publishes the window through the static instance in Awake; its enable and disable hooks are
 * empty.
 */
using UnityEngine;

public class ShopWindow : MonoBehaviour
{
    public static ShopWindow instance;

    private bool[] musicStates = new bool[3]; // temp cache for music volumes
    private void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }
}
