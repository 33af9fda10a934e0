/*
 * Level render with a decorative character: Awake starts its DocHacks animation, and OpenDoor
 * plays a door sound, fires the door trigger and returns the character to idle.
 */
using UnityEngine;

public class LevelRenderTrainRoof : LevelRender
{
    public DecorativeCharacter decorativeDoc;
    public TriggerStandard openDoor;

    private void Awake()
    {
        if (decorativeDoc != null)
        {
            // Layer 0 at normalized time 0 restarts the state from its beginning, even if it is
            // already playing.
            decorativeDoc.animator.Play("DocHacks", 0, 0);
        }
        else
        {
            Debug.LogError("Decorative Doc in LevelRenderTrainRoof has not been set! It's null.");
        }
    }

    public void OpenDoor()
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("TrainDoorOpen");
        openDoor.Activate();

        if (decorativeDoc != null)
        {
            decorativeDoc.Idle();
        }
        else
        {
            Debug.LogError("Decorative Doc in LevelRenderTrainRoof has not been set! It's null.");
        }
    }
}
