/*
 * Plays a conversation when characters of a given CharacterType show up as spawned in
 * MasterControl's characterTurnList. Without countSpawns, the first spawned match activates it.
 * With countSpawns, each distinct match is recorded until numberThatNeedToSpawnBeforeActivate have
 * been seen. StartActivity passes the background sprite, delay and dontDeactivateBackground to the
 * dialogue controller and waits for its end callback.
 */
using System.Collections;
using System;
using System.Collections.Generic;

using UnityEngine;

public class LevelActivityConversationOnSpawn : LevelActivity
{
	public CharacterType characterType;

	private bool hasBeenRun;
    public string conversationFile;
    public Sprite optionalConversationBackground;
    public int numberThatNeedToSpawnBeforeActivate = 1;
    public float delay;
    public bool dontDeactivateBackground;

    [Space(10)]
    [Header("Use this stuff to control activation after x amount of spawns of character type")]
    public bool countSpawns;
    /// <summary>
    /// Holds the distinct characters seen so far. It is created in Init, so before Init runs the
    /// counting branch is skipped and any single match activates.
    /// </summary>
    private List<CharacterStateControl> countedCharacters;


    public override void Init()
    {
        base.Init();
        countedCharacters = new List<CharacterStateControl>();
    }

    public override bool CheckMidLevelActivation ()
	{
		if(!hasBeenRun)
		{
			for(int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
			{
				if( MasterControl.instance.characterTurnList[i].isSpawned &&  
					MasterControl.instance.characterTurnList[i].characterType == characterType)
				{
                    bool canActivate = true;
                    if(countSpawns && countedCharacters != null)
                    {
                        // Contains keeps a character from being counted twice across repeated
                        // checks. Example: with a threshold of 3 and two matches spawned, the
                        // count is 2 and nothing fires; a third spawn brings it to 3.
                        if(!countedCharacters.Contains(MasterControl.instance.characterTurnList[i]))
                        {
                            countedCharacters.Add(MasterControl.instance.characterTurnList[i]);
                        }

                        // A threshold of 0 or 1 activates on the first match.
                        canActivate = countedCharacters.Count >= numberThatNeedToSpawnBeforeActivate;
                    }

                    if(canActivate)
                    {
                        if(countedCharacters != null)
                        {
                            // The list is emptied once activation succeeds, and hasBeenRun then
                            // stops further checks.
                            countedCharacters.Clear();
                        }
                        hasBeenRun = true;
                        return true;
                    }
				}
			}
		}

		return false;
	}

	public override IEnumerator StartActivity ()
	{

        hasBeenRun = true;

        if (DialogueController2.instance)
        {
            bool dialogueComplete = false;
            Action dialogueEnd = delegate () {
                dialogueComplete = true;
            };

            DialogueController2.instance.LoadDialogue(conversationFile, dialogueEnd, optionalConversationBackground, delay, dontDeactivateBackground, false, true, "");
            while (!dialogueComplete)
            {
                yield return null;
            }
        }
    }
}
