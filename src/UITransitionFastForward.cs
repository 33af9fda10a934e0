/*
 * Keeps a static handle on the fast-forward transition. Enabling registers it as the instance and
 * disabling clears it. The getter searches the scene only when nothing is cached.
 */
using UnityEngine;
using UnityEngine.UI;


public class UITransitionFastForward : UITransition {

    private static UITransitionFastForward pInstance;
    public static UITransitionFastForward instance {
        get {
            if(pInstance == null){
               pInstance = FindObjectOfType<UITransitionFastForward>();
                }
                return pInstance;
            }
        }
	
	void OnEnable () {
		pInstance = this;
	}

	void OnDisable () {
		pInstance = null;
	}
}
