/*
 * Runs a tutorial for the justice power. A first-time or repeat conversation is chosen from saved
 * completion. The activity then shows and swaps in a new primary objective and spawns four
 * zombots. On a first run only, a separate coroutine waits for the last zombot to spawn and for a
 * player's turn. It then grants justice coins and flashes the power's ready effect.
 */
using System.Collections;
using UnityEngine;


public class LevelActivityJusticePowerTutorial : LevelActivity
{
	public string conversationFile;
	public string conversationFileSubsequent;
	public Sprite optionalConversationBackground;
	public float delay;
	public bool dontDeactivateBackground;
	public int setJusticeCoinsTo = 10;
	public MissionObjective newPrimaryObjective;
	private bool hasDoneThisBefore;
	
	public override IEnumerator StartActivity()
	{
		// The level counts as done before only if the save marks it complete and this is not a
		// demo build, so demo builds always take the first-time path.
		hasDoneThisBefore = SaveControl.instance.GetLevelComplete(MasterControl.instance.currLevelControl.transform.name) && !SessionSettings.instance.demoBuild;
		if (!hasDoneThisBefore)
		{
			SaveControl.instance.SetCanNagJusticeCharged(false);
		}
		
		// An empty name for the chosen branch logs a warning and skips the conversation, but the
		// objective and spawns still happen.
		string convo = hasDoneThisBefore ? conversationFileSubsequent : conversationFile;
		if (DialogueController2.instance)
		{
			if (!string.IsNullOrEmpty(convo))
			{
				bool dialogueComplete = false;

				System.Action dialoguenEnd = () =>
				{
					dialogueComplete = true;
				};

				DialogueController2.instance.LoadDialogue(convo, dialoguenEnd, optionalConversationBackground, delay, dontDeactivateBackground);
				while (!dialogueComplete)
				{
					yield return null;
				}
			}
			else
			{
				Debug.LogWarning("Conversation Level Activity does not have a conversation file.");
			}
		}
		
		//New Objective!
		UITransitionNewPrimary.instance.Activate(newPrimaryObjective.GetUIMissionName());
		while (UITransitionNewPrimary.instance.isActivated)
		{
			yield return null;
		}

		MasterControl.instance.currLevelControl.SwapPrimaryObjective(newPrimaryObjective);
		
		///4 more zombots ///
		
		ManageEnemies enemyManager = MasterControl.instance.currLevelControl.levelControlManageEnemies;
		int numZombotsToAdd = 4;
		// Each zombot gets a cell chosen for its type, is instantiated by the enemy manager and
		// then initialised on that cell.
		for (int i = 0; i < numZombotsToAdd; i++)
		{
			FieldElement enemyElement = GameField.instance.FindFieldElementForEnemy(CharacterType.Zombot);
			EnemyStateControl enemyControl = enemyManager.InstantiateEnemy(CharacterType.Zombot);
			enemyControl.Init(enemyElement);

			// Only the last of the four zombots is tracked, and only on a first run; the coroutine
			// is started without being awaited, so StartActivity can finish while it is still
			// waiting.
			if (i == numZombotsToAdd - 1 && !hasDoneThisBefore)
			{
				StartCoroutine(WaitTillSpawnThenResume(enemyControl));	
			}
		}

		yield return null;
	}
	
	IEnumerator WaitTillSpawnThenResume(EnemyStateControl enemy)
	{
		while (!enemy.isSpawned)
		{
			yield return null;
		}
		// The loop waits until the current turn belongs to a player, so the coins go to whoever is
		// acting at that moment.
		while (!(MasterControl.instance.currCharacter is PlayerStateControl))
		{
			yield return null;
		}
		PlayerStateControl player = MasterControl.instance.currCharacter as PlayerStateControl;
		yield return new WaitForSeconds(0.5f);

		yield return new WaitForSeconds(0.5f);

		//add justice charge
		for (int i = 0; i < setJusticeCoinsTo; i++)
		{
			player.JusticeCoinCollected();	
		}
		
		yield return new WaitForSeconds(0.1f);
		
		// This needs uiSpecialPowers to hold at least five entries, since it addresses index 4.
		UITransitionGame.instance.uiSpecialPowers[4].ForceActivateReadyFX(0.5f);
		
		yield return new WaitForSeconds(0.5f);
	
		yield return null;
	}
}
