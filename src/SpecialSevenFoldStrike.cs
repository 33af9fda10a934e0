/*
 * Runs a chained melee power. After a brief charge the caster teleports beside each active hostile
 * in turn, nearest first and the selected target last, and strikes each one. Damage rises from
 * half of a normal attack on the selected target up to the full attack. Moves between targets go
 * through MoveRoseTo, which drags a trail along, and the caster returns to its starting position
 * at the end. The weapon's impact delay is shortened for the chain and then restored from the
 * value captured in Init.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class SpecialSevenFoldStrike : SpecialPowerSelectUnit
{
	public CharacterStat scaledByStat;
	public TriggerStandard teleportInFX;
	public TriggerStandard teleportOutFX;
	public float maxDamageScalar = 2.0f;
	public float minDamageScalar = 0.25f;
	public TrailRenderer trail;
	public float delayBeforeAttackAnim = 0.4f;

	/// <summary>
	/// Captured in Init so PowerAction can restore the weapon after shortening its impact delay.
	/// </summary>
	private float originalWeaponImpactDelay;

	public override string GetPowerName()
	{
		return I2.Loc.ScriptLocalization.Power_Name.SevenfoldStrike;
	}

	public override string GetDescription()
	{
		return I2.Loc.ScriptLocalization.Power_Desc.SevenfoldStrike;
	}

	public override string GetDamageString()
	{
		return I2.Loc.ScriptLocalization.Power_Damage.SevenfoldStrike;
	}

	public override string GetDetailedDamageString()
	{
		return I2.Loc.ScriptLocalization.Power_Damage.SevenfoldStrike;
	}

	public override void Init( CharacterStateControl characterStateController )
	{
		base.Init( characterStateController );

		trail.gameObject.SetActive( false );

		originalWeaponImpactDelay = this.characterStateController.weapon.weaponImpactDelay;
	}

	/// <summary>
	/// Ready only when the base checks pass and at least one active hostile exists.
	/// </summary>
	public override bool IsReady()
	{
		if( base.IsReady() )
		{
			if( MasterControl.instance.GetActiveHostileCharacters( characterStateController ).Count > 0 )
            {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Lets a caller supply the target directly instead of going through unit selection.
	/// </summary>
	public IEnumerator EnemyDoPower( CharacterStateControl target )
	{
		targetCharacter = target;
		yield return StartCoroutine( PowerAction() );
	}

    protected override IEnumerator PowerAction()
	{
		Vector3 originalPosition = characterStateController.characterModelRef.transform.position;
		// do trail FX as we slice on ground to get into posiion
		if( trail )
        {
			trail.gameObject.SetActive( true );
			trail.transform.position = originalPosition;
		}

		yield return new WaitForSeconds( 0.25f );

		characterStateController.characterModelRef.ShowSpecialPowerFX( true, false );

		yield return new WaitForSeconds( 0.5f );
		characterStateController.characterModelRef.AttackInit( targetCharacter.characterModelRef );
		yield return new WaitForSeconds( delayBeforeAttackAnim );

		// The full attack on the selected target sets the top of the damage ramp, and the bottom
		// is half of it rounded up, so 15 gives 8.
		int highestDamage = characterStateController.CalculateFinalAttackValue( targetCharacter );
		int lowestDamage = Mathf.CeilToInt(highestDamage * 0.5f);

		List<CharacterStateControl> allHostiles = MasterControl.instance.GetActiveHostileCharacters( characterStateController );
		// remove first target, do accounted for normally
		if( allHostiles.Contains( targetCharacter ) )
        {
			allHostiles.Remove( targetCharacter );
        }
		// remove any characters that aren't hostile
		for( int i = allHostiles.Count - 1; i >= 0; i-- )
        {
			if( !allHostiles[ i ].IsHostile( characterStateController ) )
            {
				allHostiles.RemoveAt( i );
			}
        }
		// sort list based on closest characters first, do farthest character last since we stay at that last location
		allHostiles.Sort( ( x, y ) =>
		{
			float dist1 = Vector3.Distance( x.characterModelRef.transform.position, characterStateController.characterModelRef.transform.position );
			float dist2 = Vector3.Distance( y.characterModelRef.transform.position, characterStateController.characterModelRef.transform.position );
			return dist1.CompareTo( dist2 );
		} );
		// Added after sorting so the selected target is always struck last and receives the
		// highest damage.
		allHostiles.Add( targetCharacter );

		// now perform the attack on each target

		int numHostiles = allHostiles.Count;
		// Shortened so each strike lands quickly during the chain; restored after the return trip.
		characterStateController.weapon.weaponImpactDelay = 0.1f;
		for( int i = 0; i < numHostiles; i++ )
        {
			// t spreads evenly from 0 to 1 across the targets; with three targets and a range of 8
			// to 15 the hits are 8, 12 (11.5 rounded up) and 15.
			float t = Mathf.InverseLerp( 0, numHostiles - 1, i );
			// The single-target case is handled separately because InverseLerp over an empty range
			// yields 0, which would give the lowest damage.
			int damage = numHostiles == 1 ? highestDamage : Mathf.CeilToInt( Mathf.Lerp( lowestDamage, highestDamage, t ) );
			// grab random neighboring tile
			CharacterStateControl hostileCharacter = allHostiles[ i ];
			List<FieldElement> neighboringTiles = GameField.instance.GetCustomGridAsListForPickups( hostileCharacter.characterFieldElement, 1 );
			// If the target has no usable neighbouring tile, no strike happens for it, but the
			// short pause still runs.
			if( neighboringTiles != null && neighboringTiles.Count > 0 )
            {
				int newTileIndex = UnityEngine.Random.Range( 0, neighboringTiles.Count );
				Vector3 newPosition = neighboringTiles[ newTileIndex ].GetLocator().position;

				teleportOutFX.transform.position = characterStateController.characterModelRef.transform.position;
				teleportInFX.transform.position = newPosition;
				teleportOutFX.Activate();
				teleportInFX.Activate();

				// The move completes before the attack starts, so each strike is issued from
				// beside its target.
				yield return StartCoroutine( MoveRoseTo( characterStateController.characterModelRef.transform.position, newPosition ) );
				characterStateController.characterModelRef.AttackInit( allHostiles[ i ].characterModelRef );
				characterStateController.weapon.CharacterAttackInit( allHostiles[ i ], damage );

				DarkTonic.MasterAudio.MasterAudio.PlaySound( "AnimeBlade" );
			}

			yield return new WaitForSeconds( 0.25f );

		}
		// Final teleport back to where the power began, with the trail snapped there first.
		teleportOutFX.transform.position = characterStateController.characterModelRef.transform.position;
		teleportInFX.transform.position = originalPosition;
		trail.transform.position = originalPosition;
		teleportOutFX.Activate();
		teleportInFX.Activate();
		yield return StartCoroutine( MoveRoseTo( characterStateController.characterModelRef.transform.position, originalPosition ) );

		// finalize state or damage
		characterStateController.ResetRoundTileScores( true, true );

		characterStateController.weapon.weaponImpactDelay = originalWeaponImpactDelay;

		// deactivateTrail after a bit
		StartCoroutine( DeactivateTrailInSeconds( 5 ) );
	}

	/// <summary>
	/// Runs independently of PowerAction so the trail stays visible for a while after the caster
	/// returns.
	/// </summary>
	private IEnumerator DeactivateTrailInSeconds( float delay )
    {
		yield return new WaitForSeconds( delay );
		if( trail )
        {
			trail.gameObject.SetActive( false );
        }
    }

	/// <summary>
	/// Moves the model from fromPos to newPosition over about 0.1 seconds on an ease-in curve,
	/// stepping once per frame at end of frame; at 60 frames per second that is roughly six steps.
	/// The trail follows the model's preferred attack point.
	/// </summary>
	private IEnumerator MoveRoseTo( Vector3 fromPos, Vector3 newPosition )
	{
		WaitForEndOfFrame wait = new WaitForEndOfFrame();

		float t = 0f;
		float timer = 0f;
		float interval = 0.1f;
		while( t < 1f )
		{
			timer += Time.deltaTime;
			t = Mathf.Clamp01( timer / interval );
			t = EaseHelper.GetTweenValue( 0f, 1f, t, EaseHelper.EaseType.easeInCirc );

			Vector3 current = Vector3.Lerp( fromPos, newPosition, t );
			characterStateController.characterModelRef.transform.position = current;

			// move trail as well
			trail.transform.position = characterStateController.characterModelRef.preferredAttackTransform.transform.position;

			yield return wait;
		}

		yield return null;
	}
}
