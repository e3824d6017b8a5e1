/*
 * Reports whether the pointer is over UI by raycasting a screen position through the event system
 * and treating any hit as true.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InputUtilities {
    public static bool IsPointerOverUIObject() {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        // Uses only the mouse x and y; the z of Input.mousePosition is dropped.
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
  
        List<RaycastResult> results = new List<RaycastResult>();
        // RaycastAll goes through every raycaster registered with the current EventSystem, not
        // just one canvas.
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    /// <summary>
    /// This variant asks only the given canvas's GraphicRaycaster. It is private and non-static, so
    /// it needs an InputUtilities instance.
    /// </summary>
    private bool IsPointerOverUIObject(Canvas canvas, Vector2 screenPosition) {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = screenPosition;
        GraphicRaycaster uiRaycaster = canvas.gameObject.GetComponent<GraphicRaycaster>();
        List<RaycastResult> results = new List<RaycastResult>();
        uiRaycaster.Raycast(eventDataCurrentPosition, results);
        return results.Count > 0;
    }
}
