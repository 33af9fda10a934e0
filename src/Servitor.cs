/*
 * Enemy that plays a laser-eyes animation and turns on its laser effect half a second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Servitor:Enemy
{
    public TriggerStandard laserEyes;
	public IEnumerator ActivateLaserEyes()
    {
        animator.CrossFade("LaserEyes", .05f);
        yield return new WaitForSeconds(.5f);
        laserEyes.Activate();
    }

}
