/*
 * Plays the failure dialogue and, half a second after it ends, fades the whole screen through
 * flashGradient over one second, then fades it back over another second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelActivityKurtzShowdownFail : LevelActivity
{
    public string failDialogue;
    public Gradient flashGradient;

	public override IEnumerator StartActivity()
	{
        bool dialogueComplete = false;
        System.Action dialogueEnd = () => { dialogueComplete = true; };

        DialogueController2.instance.LoadDialogue(failDialogue, dialogueEnd);
        while (!dialogueComplete)
            yield return null;

        yield return new WaitForSeconds(0.5f);

        FlashFXControl.instance.FadeToColor (flashGradient, 1.0f, FlashFXControl.ColorBehaviour.Blend, FlashFXControl.RenderBehaviour.OverlayAll, true );
		yield return new WaitForSeconds( 1.0f );
		// The reset starts only after the 1 second wait, so the flash reaches full colour first.
		FlashFXControl.instance.ResetColor( 1.0f );
	}
}
