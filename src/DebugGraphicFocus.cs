/*
 * While the left mouse button is held, raycasts the UI under the cursor every frame and logs the
 * name of each object hit. It uses the first GraphicRaycaster found at Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DebugGraphicFocus : MonoBehaviour {

    GraphicRaycaster graphicRayCaster;
    GraphicRaycaster raycast;

	// Use this for initialization
	void Awake () {
        graphicRayCaster = GameObject.FindObjectOfType<GraphicRaycaster>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if(Input.GetMouseButton(0))
        {
            PointerEventData pointerEventData = new PointerEventData(null);
            pointerEventData.position = Input.mousePosition;
            List<RaycastResult> raycastResultsList = new List<RaycastResult>();
            // Only the canvas that owns this raycaster is tested, so hits on other canvases are
            // not logged.
            graphicRayCaster.Raycast(pointerEventData, raycastResultsList);
            for (var i = 0; i  < raycastResultsList.Count; ++i)
            {
                Debug.Log(raycastResultsList[i].gameObject.name);
            }
        }
    }
}
