/*
 * Outfit pieces show only during the special event. Otherwise Start clears and disables every
 * child sprite renderer, inactive ones included, and deactivates the object.
 */
using UnityEngine;


public class CharacterOutfit : MonoBehaviour
{
	public CharacterOutfit()
    {
    }

    void Start()
    {
        if (!Logic.IsSpecialEventEnabled)
        {
            var renderers = GetComponentsInChildren<SpriteRenderer>(true);
            foreach (var renderer in renderers)
            {
                renderer.enabled = false;
                renderer.sprite = null;
            }

            gameObject.SetActive(false);
        }
    }
}
