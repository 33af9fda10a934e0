/*
 * Fades the whole screen to white with additive blending over 2 seconds and holds for 3 seconds
 * before the activity ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class LevelActivityMadDogFailed : LevelActivity
{
    public override IEnumerator StartActivity()
    {
        FlashFXControl.instance.FadeToColor(Color.white, 2.0f, FlashFXControl.ColorBehaviour.Add, FlashFXControl.RenderBehaviour.OverlayAll, true);
        yield return new WaitForSeconds(3.0f);
    }

}
