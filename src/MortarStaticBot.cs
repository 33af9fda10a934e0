/*
 * Drives a stationary mortar that aims at a field element, draws a parabolic trajectory preview
 * and fires a ProjectileMortar. Init must run first, because the stored CharacterStateControl
 * becomes the projectile's source when ShootProjectile fires. AimGun stores the aim point that
 * UpdateStartPos later reuses, so UpdateStartPos only makes sense after AimGun has run.
 */
using UnityEngine;
using System.Collections;

public class MortarStaticBot : MonoBehaviour {
    public int targetDamage;
    public ProjectileMortar mortar;
    public TriggerStandard shootFX;
    public Transform muzzlePosition;
    public LineRenderer trajectoryLineRenderer;
    public TriggerStandard trajectoryLineFX;
    public TargetIndicator targetIndicator;
    Animator animator;
    CharacterStateControl characterStateControl;
    Vector3 targetPosition;

    

    public void Init(CharacterStateControl characterStateControl) {
        this.characterStateControl = characterStateControl;
    }

    /// <summary>
    /// Finishes in one step, with no waiting. The aim point is lifted 0.05 above the target's
    /// locator, and the preview line gets 20 points sampled at t = 0, 0.05 … 0.95.
    /// </summary>
    public IEnumerator AimGun(FieldElement target) {
        this.targetPosition = target.GetLocator().position + Vector3.up * 0.05f;
        targetIndicator.transform.position = this.targetPosition;
        targetIndicator.Activate();
        trajectoryLineRenderer.positionCount = 20;
        for (int idx = 0; idx < 20; idx++) {
            trajectoryLineRenderer.SetPosition(idx, Utilities.SampleParabola(muzzlePosition.position, this.targetPosition, 3.0f, idx / 20.0f));
        }

        trajectoryLineFX.Activate();

        yield break;
    }

    public void ActivateTrajectory() {
        targetIndicator.Activate();
        trajectoryLineFX.Activate();
    }

    public void DeactivateTrajectory() {
        targetIndicator.Deactivate();
        trajectoryLineFX.Deactivate();
    }

    public void ShootProjectile(FieldElement target) {
        shootFX.Activate();
        // The damage is the fixed targetDamage set on the component, and the prefix is always
        // empty.
        mortar.Activate(muzzlePosition.position, this.characterStateControl, target, targetDamage, "");
    }

    /// <summary>
    /// Rebuilds the preview line from the muzzle's current position so it stays attached if the
    /// muzzle moves. The line is only rewritten while its FX is active, but the indicator is
    /// repositioned either way.
    /// </summary>
    public void UpdateStartPos() {
        if (trajectoryLineFX.isActivated) {
            for (int idx = 0; idx < 20; idx++) {
                trajectoryLineRenderer.SetPosition(idx, Utilities.SampleParabola(muzzlePosition.position, this.targetPosition, 3.0f, idx / 20.0f));
            }
        }
        targetIndicator.transform.position = this.targetPosition;
    }

}
