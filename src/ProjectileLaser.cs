/*
 * Fires an instant-style laser drawn by a TargetLaserRenderer, then damages the character on the
 * target element with any registered effects. Enabling player ducking in Awake makes the
 * Transform-start Activate duck players standing in the beam's path.
 */
using UnityEngine;
using System.Collections;

public class ProjectileLaser : Projectile {

    public TargetLaserRenderer laserRender;
    public TriggerStandard impactFX;

    protected override void Awake() {
        base.Awake();
        usePlayerDuckLogic = true;
    }

    protected override IEnumerator MoveToTarget(Vector3 startPosition, CharacterStateControl source, FieldElement target, int damage, string damageUIPrefix) {
        this.laserRender.Activate(startPosition, GetAttackPositionFromFieldElement(target), 0f, null);

        // Yields once before polling, so isComplete is first read a frame after the renderer was
        // activated.
        yield return null;
        while(!this.laserRender.isComplete) {
            yield return null;
        }
    }

    protected override IEnumerator AtTargetRoutine(Vector3 startPosition, CharacterStateControl source, FieldElement target, int damage, string damageUIPrefix) {
        this.impactFX.transform.position = GetAttackPositionFromFieldElement(target).position;
        this.impactFX.Activate();

        CharacterStateControl directTarget = target.GetCharacterStateControl();
        if (directTarget) {
            // Falls back to this object's position when there is no source.
            Vector3 sourcePosition = transform.position;
            if(source != null) {
                sourcePosition = source.characterModelRef.transform.position;
            }
            StartCoroutine(directTarget.ReceiveDamage(this, sourcePosition, damage, damageUIPrefix, true, true, true, true, effects.ToArray()));
        }
        // Effects apply to this hit only.
        effects.Clear();
        yield break;
    }
    
}
