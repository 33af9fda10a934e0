/*
 * Exposes a lazily found static instance of the full-screen quad transition. The cache is filled
 * only by the getter's scene search and is cleared on disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITransitionFullScreenQuad : UITransition {

	private static UITransitionFullScreenQuad pInstance;
    public static UITransitionFullScreenQuad instance {
        get {
            if(pInstance == null){
                pInstance = FindObjectOfType<UITransitionFullScreenQuad>();
                }
                return pInstance;
            }
        }


	void OnDisable () {
		pInstance = null;
	}
}
