/*
 * Deactivates its GameObject whenever it is enabled on a runtime platform that is not in the
 * serialized list, so an empty list hides it on every platform.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlatformDependObjectVisibility : MonoBehaviour
{
    [SerializeField]
    private List<RuntimePlatform> visibleOnPlatforms = new List<RuntimePlatform>();

    private void OnEnable()
    {
        if (visibleOnPlatforms.Contains(Application.platform) == false)
        {
            gameObject.SetActive(false);
        }
    }
}
