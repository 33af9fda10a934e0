/*
 * An enemy with no attack or walk animation; movement only fires a scan effect. Its spawn hides
 * every renderer under renderRoot and tints the lit scene through FlashFXControl. It can then show
 * an on-screen notice and wait, before it reveals the model with a spawn clip and resets the tint.
 * Despawn reverses this, runs the base despawn, and disables the object. Init must run before
 * spawning or despawning, because it fills the renderer array those routines toggle.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class EngineAvatar : Enemy 
{
	public TriggerStandard weaponTriggerSmall;
	public TriggerStandard weaponTriggerMed;
        public TriggerStandard weaponTriggerLarge;
        public GameObject renderRoot;
        /// <summary>
        /// Filled in Init; SetRenderState switches every entry together.
        /// </summary>
        Renderer[] renders;

        public Color spawnFadeColor;
        public TriggerStandard spawnFX;
        public TriggerStandard scanFX;
	
	/// <summary>
	/// Set by SetQuickSpawn; it skips the notice and both waits in SpawnRoutine.
	/// </summary>
	bool quickSpawn = false;

	public void SetQuickSpawn()
	{
		quickSpawn = true;
	}

        public override void Init(CharacterStateControl controlRef)
        {
                base.Init(controlRef);

                renders = renderRoot.GetComponentsInChildren<Renderer>();
        }

        /// <summary>
        /// Empty override, so none of Enemy's attack animation, sound or facing runs.
        /// </summary>
        public override void AttackInit(Character attackThisCharacter)
	{
	}


        public override IEnumerator MovementBegin(List<FieldElement> path)
	{
                scanFX.Activate();
		yield return null;
	}

        public override IEnumerator MovementEnd()
        {
                yield return null;
        }


//---------------------------------------------------------------
//	Spawning
//---------------------------------------------------------------

        protected override IEnumerator SpawnRoutine(System.Action callback)
        {
                // Guarded by the flag, so later calls only invoke the callback.
                if(!hasAlreadyPlayedSpawnAnims)
                {
                        SetDamageFX(false);
                        SetRenderState(false);

                        hasAlreadyPlayedSpawnAnims = true;

                        if(sfxHelper) sfxHelper.PlaySFX(eSFX.SPAWN);
                        // Snaps to the tile locator while the renderers are still hidden.
                        transform.position = characterStateControl.characterFieldElement.GetLocator().position;
                        FlashFXControl.instance.FadeToColor(spawnFadeColor, 1f, FlashFXControl.ColorBehaviour.Multiply, FlashFXControl.RenderBehaviour.LightmappedGeo, true);

                        if (!quickSpawn)
                        {
                                UIPowerInfoSwipe.instance.ActivateOnCharacter(this, I2.Loc.ScriptLocalization.Combat.AnomalyDetected);
                                // Reuses the per-tile move time as the length of the notice.
                                yield return new WaitForSeconds(maxTimeAllowedForTileMove);
                        }

                        spawnFX.Activate();

                        animator.Play("Spawn", 0, 0);
                        SetRenderState(true);

                        // The direction is computed from the tile toward the world origin.
                        Vector3 direction = Character.CreateDirectionVectorRightAngles(transform.position, Vector3.zero);
                        SetRotationFromLookDirection(direction, true);


                        yield return new WaitForSeconds(1.0f);

                        scanFX.Activate();

			if (!quickSpawn)
			{
			        yield return new WaitForSeconds(maxTimeAllowedForTileMove);
			}

                        FlashFXControl.instance.ResetColor();

                        playSpawnSFXOnly = false;
                }

                if (callback != null)
                {
                        callback();
                }
        }

        public override IEnumerator DeSpawnRoutine(System.Action callback)
	{
        FlashFXControl.instance.FadeToColor(spawnFadeColor, 1f, FlashFXControl.ColorBehaviour.Multiply, FlashFXControl.RenderBehaviour.LightmappedGeo, true);
        spawnFX.Activate();
        SetRenderState(false);
        yield return new WaitForSeconds(maxTimeAllowedForTileMove);
        FlashFXControl.instance.ResetColor();

        // The object is disabled only after the base despawn routine has finished.
        yield return StartCoroutine(base.DeSpawnRoutine(callback));
        gameObject.SetActive(false);
	}

        void SetRenderState(bool on)
        {
                for (int i = 0; i < renders.Length; i++)
                {
                        renders[i].enabled = on;
                }
        }


//---------------------------------------------------------------
//      Damaged / Death
//---------------------------------------------------------------

        public override IEnumerator Damaged(Vector3 damageDealerPosition, bool rotateTowardsDamageDealer)
        {
		if (rotateTowardsDamageDealer)
		{
			Vector3 directionToLook = Character.CreateDirectionVector(transform.position, damageDealerPosition);
			SetRotationFromLookDirection(directionToLook, true);		
		}

		animator.Play("Damaged", 0, 0);
		if(sfxHelper) sfxHelper.PlaySFX(eSFX.TAKE_DAMAGE);
                damageFX.Activate();

		// A caller that waits on this coroutine resumes after 0.2 seconds.
		yield return new WaitForSeconds(0.2f);
        }


}
