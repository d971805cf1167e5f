/*
 * Tells whether the pointer is over a UI element by raycasting through the current EventSystem at
 * Input.mousePosition, which on touch devices follows the last touch.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchHelper {

    /// <summary>
    /// Reused and cleared on each call, so a check does not allocate a new list.
    /// </summary>
    static List<RaycastResult> results = new List<RaycastResult>();

    public static bool IsPointerOverUIObject()
    {
        results.Clear();
        var eventDataCurrentPosition = new PointerEventData(UnityEngine.EventSystems.EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);

        // A hit from any registered raycaster counts, and the call needs EventSystem.current to be
        // non-null.
        return results.Count > 0;
    }


}
