using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The model of a hero on the grid (base of PlayerSeven, PlayerWolf): walks, attacks and flinches,
/// crouches in cover beside a wall or barrier at the end of a move, ducks under shots that pass
/// over it, and runs to set points in cutscenes.
/// </summary>
public class Player : Character
{
	// Units per second of a cutscene run (MoveToPositionForCutscene).
	public float cutsceneRunSpeed = 3f;

	public bool inCover { get; private set; }

	FieldElement coverFieldElement;
	Coroutine duckRoutine;

	static readonly Position[] coverDirections = { Position.TOP_CENTRE, Position.BOTTOM_CENTRE, Position.CENTRE_LEFT, Position.CENTRE_RIGHT };

	public override void AttackInit(Character attackThisCharacter)
	{
		StopDuck();
		LeaveCover();
		AnimatorResetBools();
		if (animator) {
			string attackState = characterStateControl.weapon ? characterStateControl.weapon.animatorAttackStateName : "Attack";
			animator.CrossFade(attackState, 0.01f);
		}
		SFX(eSFX.ATTACK);
		// Powers aimed along a line pass no target: the caster already faces the line.
		if (!attackThisCharacter) {
			return;
		}
		Vector3 lookDirection = attackThisCharacter.transform.position - transform.position;
		lookDirection.y = 0f;
		SetRotationSpeedMax();
		SetRotationFromLookDirection(lookDirection);
	}

	public override IEnumerator MovementBegin(List<FieldElement> path)
	{
		StopDuck();
		LeaveCover();
		if (animator) {
			animator.SetBool("Walk", true);
		}
		rotationSpeed = ROTATION_SPEED_MAX;
		SFX(eSFX.MOVE_BEGIN);
		SetRotationFromLookDirection(CreateDirectionVector(transform.position, path[0].GetLocator().position));
		// Root motion walks along a spline through the path's tiles.
		if (useRootMotion && movementSpline != null) {
			rootMotionState = RootMotionState.Guided;
			movementSpline.BuildPath(path, transform.position);
		}
		yield return null;
	}

	public override IEnumerator MovementEnd()
	{
		while (animator && animator.IsInTransition(0)) {
			yield return null;
		}
		AnimatorResetBools();
		StopSFX(eSFX.MOVE_BEGIN);
		SFX(eSFX.MOVE_END);
	}

	public override IEnumerator Damaged(Vector3 damageDealerPosition, bool rotateTowardsDamageDealer)
	{
		StopDuck();
		if (rotateTowardsDamageDealer) {
			SetRotationFromLookDirection(CreateDirectionVector(transform.position, damageDealerPosition), true);
		}
		if (characterStateControl.state == CharacterStateControl.State.Movement) {
			// The flinch holds up the current step.
			IncreaseTimeAllowedForMovement();
			PlayState("DamageMove");
		} else {
			PlayState(inCover ? "CoverDamage" : "Damage");
		}
		SFX(eSFX.TAKE_DAMAGE);
		return base.Damaged(damageDealerPosition, rotateTowardsDamageDealer);
	}

	public override void Killed(Vector3 positionOfKiller, SpecialDeathType specialDeathType)
	{
		StopDuck();
		LeaveCover();
		base.Killed(positionOfKiller, specialDeathType);
	}

	// After a move: a wall or barrier on a side tile is cover to crouch behind.
	public void MovementEndCheckForCover()
	{
		FieldElement here = characterStateControl.characterFieldElement;
		if (!characterStateControl.IsAlive() || !here || !HasCoverBeside(here)) {
			LeaveCover();
			return;
		}
		inCover = true;
		coverFieldElement = here;
		if (animator) {
			animator.SetBool("Cover", true);
		}
		PlayState("Cover");
	}

	// Called whenever the hero is put on a tile: cover stays only on the tile it was taken on.
	public void CheckForCancelCover()
	{
		if (inCover && characterStateControl.characterFieldElement != coverFieldElement) {
			LeaveCover();
		}
	}

	bool HasCoverBeside(FieldElement fieldElement)
	{
		if (fieldElement.borderElementsByDirection == null) {
			return false;
		}
		for (int i = 0; i < coverDirections.Length; i++) {
			FieldElement side;
			if (!fieldElement.borderElementsByDirection.TryGetValue(coverDirections[i], out side) || !side) {
				continue;
			}
			if (side.terrain == FieldElement.TerrainType.Wall) {
				return true;
			}
			CharacterStateControl occupant = side.GetCharacterStateControl();
			if (occupant is DestructibleBarrierStateControl && occupant.IsAlive()) {
				return true;
			}
		}
		return false;
	}

	void LeaveCover()
	{
		if (!inCover) {
			return;
		}
		inCover = false;
		coverFieldElement = null;
		if (animator) {
			animator.SetBool("Cover", false);
		}
	}

	// A shot passes close by (Projectile, SpecialPiercingGaze): crouch after delay for duration.
	public void Duck(float duration, float delay)
	{
		if (!gameObject.activeInHierarchy || !characterStateControl.IsAlive()) {
			return;
		}
		StopDuck();
		duckRoutine = StartCoroutine(DuckRoutine(duration, delay));
	}

	IEnumerator DuckRoutine(float duration, float delay)
	{
		if (delay > 0f) {
			yield return new WaitForSeconds(delay);
		}
		PlayState("Duck");
		yield return new WaitForSeconds(duration);
		PlayState(inCover ? "Cover" : "Idle");
		duckRoutine = null;
	}

	void StopDuck()
	{
		if (duckRoutine != null) {
			StopCoroutine(duckRoutine);
			duckRoutine = null;
		}
	}

	public void MoveToPositionForCutscene(Vector3 position, Action callback)
	{
		StopDuck();
		LeaveCover();
		StartCoroutine(CutsceneRunRoutine(position, callback));
	}

	IEnumerator CutsceneRunRoutine(Vector3 destination, Action callback)
	{
		// The run is moved here, not by the animation's root motion.
		rootMotionState = RootMotionState.Off;
		bool wasRotating = rotatesWhenMoving;
		rotatesWhenMoving = false;
		if (animator) {
			animator.SetBool("Walk", true);
		}
		PlayState("Run");
		yield return MoveToPoint(transform, destination, Mathf.Max(0.01f, cutsceneRunSpeed), ROTATION_SPEED_MAX);
		AnimatorResetBools();
		PlayState("Idle");
		rotatesWhenMoving = wasRotating;
		if (callback != null) {
			callback();
		}
	}

	// Moves mover straight to destination at speed (units a second), turning it at turnSpeed to face
	// the way on the ground plane (cutscene runs here, DecorativeCharacter's waypoint walks).
	internal static IEnumerator MoveToPoint(Transform mover, Vector3 destination, float speed, float turnSpeed)
	{
		while (mover.position != destination) {
			Vector3 direction = destination - mover.position;
			direction.y = 0f;
			if (direction.sqrMagnitude > 0.0001f) {
				mover.rotation = Quaternion.Lerp(mover.rotation, Quaternion.LookRotation(direction), Mathf.Clamp01(Time.deltaTime * turnSpeed));
			}
			mover.position = Vector3.MoveTowards(mover.position, destination, speed * Time.deltaTime);
			yield return null;
		}
	}

	// Cross-fades to a state the model's animator has; models without it keep their pose.
	void PlayState(string stateName)
	{
		if (animator && animator.HasState(0, Animator.StringToHash(stateName))) {
			animator.CrossFade(stateName, 0.05f);
		}
	}
}
