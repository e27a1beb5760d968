/*
 * Passes a pointer click on this element to SaveMeWindowController.SkipSavaMe.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UISaveMeButtonSkip : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    private SaveMeWindowController saveMeWindowController;

    #region IPointerClickHandler implementation
    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        // Clicks are ignored when no controller is assigned or when its window is not active in
        // the hierarchy.
        if (saveMeWindowController != null && saveMeWindowController.gameObject.activeInHierarchy)
        {
            saveMeWindowController.SkipSavaMe();
        }
    }
    #endregion
}
