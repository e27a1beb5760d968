/*
 * Passes a share message to PluginsManager when that instance exists.
 */
using UnityEngine;

public class ShareItButton : MonoBehaviour
{
    public void ShareScreen(string message)
    {
        if (PluginsManager.Instance != null)
        {
            PluginsManager.Instance.ShareWP8(message);
        }
    }
}
