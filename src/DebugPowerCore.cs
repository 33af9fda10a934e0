/*
 * On debugKey, deals 100 damage to every PowerCoreWeakSpotStateControl in the master turn list,
 * each through its own coroutine.
 */
using UnityEngine;

public class DebugPowerCore : MonoBehaviour {

    public KeyCode debugKey = KeyCode.P;

	// Update is called once per frame
	void Update () {
	
		if(Input.GetKeyDown(debugKey))
        {
            // Walking from the end means that a removal at or after the current index leaves the
            // entries still to be visited in place.
            for(var i = MasterControl.instance.characterTurnList.Count-1; i > -1 ; --i)
            {
                if(MasterControl.instance.characterTurnList[i] is PowerCoreWeakSpotStateControl)
                {
                    StartCoroutine(MasterControl.instance.characterTurnList[i].ReceiveDamage(this, Vector3.zero,
                    100, "", true));
                }
            }
        }

	}
}
