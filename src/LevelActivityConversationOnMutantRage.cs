/*
 * Plays a conversation the first time any active ZombieSlicer enemy is in the ACTIVE slicer state.
 * The check sets hasBeenRun when it succeeds and StartActivity sets it again, so once fired the
 * check keeps returning false.
 */
using System.Collections;
using UnityEngine;

public class LevelActivityConversationOnMutantRage : LevelActivity
{
    bool hasBeenRun;

    public string conversationFile;
    public Sprite optionalConversationBackground;
    public float delay;
    public bool dontDeactivateBackground;

    public override bool CheckMidLevelActivation()
    {
        if (!hasBeenRun)
        {
            System.Collections.Generic.List<EnemyStateControl> enemies = MasterControl.instance.GetActiveEnemyControllers();
            for(int i = 0; i < enemies.Count; i++)
            {
                // The type test narrows the scan before the cast; the null check after the as-cast
                // skips a ZombieSlicer entry of another controller class.
                if(enemies[i].characterType == CharacterType.ZombieSlicer)
                {
                    EnemyZombieSlicerStateControl slicer = enemies[i] as EnemyZombieSlicerStateControl;
                    if(slicer && slicer.slicerState == EnemyZombieSlicerStateControl.SlicerState.ACTIVE)
                    {
                        hasBeenRun = true;
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public override IEnumerator StartActivity()
    {
        hasBeenRun = true;
        if (DialogueController2.instance)
        {
            bool dialogueComplete = false;
            System.Action dialogueEnd = delegate () { dialogueComplete = true; };
            DialogueController2.instance.LoadDialogue(conversationFile, dialogueEnd, optionalConversationBackground, delay, dontDeactivateBackground);
            // Waits frame by frame for the end callback to set the flag; there is no timeout.
            while (!dialogueComplete) { yield return null; }
        }
    }
}
