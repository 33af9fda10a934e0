/*
 * Turns its object off at Start when in AR mode; with no master control it stays on.
 */
using UnityEngine;

public class DeactivateWhenAR : MonoBehaviour 
{
	void Start ()
	{
        MasterControl masterControl = MasterControl.instance;
        if (masterControl != null && masterControl.inARMode) {
            gameObject.SetActive(false);
        }
    }
}
