/*
 * Each time it runs, damages every living player by damagePerRegulator times the number of living
 * life-support regulators on the turn list. Players are hit one after another, each with an
 * on-screen label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelActivityLifeSupportDamage : LevelActivity
{
	public int damagePerRegulator = 10;

	public override IEnumerator StartActivity()
	{
		//======= Get the number of Destructible Life Support Regulators Alive ========
		int numberAlive = 0;

		for ( int i = 0 ; i < MasterControl.instance.characterTurnList.Count ; i++ )
		{
			if ( MasterControl.instance.characterTurnList[i].characterType == CharacterType.DestructibleLifeSupport && MasterControl.instance.characterTurnList[i].IsAlive() )
			{
				numberAlive++;
			}
		}

		//======== Figure out what damage they're doing ====
		int damagePerCharacter = numberAlive * damagePerRegulator;

		if ( damagePerCharacter > 0 )
		{
			for ( int i = 0 ; i < MasterControl.instance.characterTurnList.Count ; i++ )
			{
				if ( MasterControl.instance.characterTurnList[i].IsAlive() && MasterControl.instance.characterTurnList[i].characterType == CharacterType.Player_Char )
				{
					// Each player's damage is awaited, so the hits play in turn-list order rather
					// than all at once.
					yield return StartCoroutine( DoChokeDamage( MasterControl.instance.characterTurnList[i], damagePerCharacter ));
				}
			}
		}
	}

	/// <summary>
	/// Shows the oxygen label on the character, waits for ReceiveDamage at its attack point to
	/// finish, then pauses 0.2 seconds before the next player.
	/// </summary>
	private IEnumerator DoChokeDamage( CharacterStateControl c, int damage )
	{
		UIPowerInfoSwipe.instance.ActivateOnCharacter( c.characterModelRef, "OXYGEN DEPLETION" );
		yield return StartCoroutine( c.ReceiveDamage( this, c.characterModelRef.preferredAttackTransform.transform.position, damage, "", false, true, true, true ));

		yield return new WaitForSeconds( 0.2f );
	}
}
