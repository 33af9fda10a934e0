/*
 * Throws a grenade along a straight line whose height is reshaped by an animation curve, with a
 * bounce sound at low points. On arrival it damages the direct target and the surrounding grid
 * ring. Ring damage is either a fixed amount or a share of the hit damage, depending on
 * splashDamageType. Effects registered through the base class apply to every character hit this
 * time and are cleared afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class ProjectileGrenade : Projectile {

    public enum SplashDamageType { Fixed, Scaled}

    public SplashDamageType splashDamageType;
    public int splashDamage = 0;
    public float splashDamageScale = 0.5f;
    public AnimationCurve projectileBounce;
    public TriggerStandard activateFX;
    public TriggerStandard impactFX;

    /// <summary>
    /// Travel time is 0.15 s per unit of distance: 10 units gives speed 1/1.5 and a 1.5 s flight.
    /// If start and end coincide, speed is infinite, and Clamp01 ends the flight on the first
    /// frame.
    /// </summary>
    protected override IEnumerator MoveToTarget(Vector3 startPosition, CharacterStateControl source, FieldElement target, int damage, string damageUIPrefix) {
        transform.position = startPosition;
        Vector3 endPosition = GetAttackPositionFromFieldElement(target).position;
        float timeSinceLastBounce = 0.0f;
        float lerp = 0.0f;

        float distanceBetween = (startPosition - endPosition).magnitude;
        float spd = 0.15f;
        float speed = 1.0f / (distanceBetween * spd);

        this.activateFX.Activate();
        while (lerp < 1.0f) {
            lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
            Vector3 newPosition = Vector3.Lerp(startPosition, endPosition, lerp);
            timeSinceLastBounce += Time.deltaTime;
            float distanceFromStart = (startPosition - newPosition).magnitude;
            // The curve is sampled by distance travelled in world units, not by normalised
            // progress. Its value multiplies the absolute world y of the lerped point.
            float bounceScale = projectileBounce.Evaluate(distanceFromStart);
            newPosition.y *= bounceScale;
            #region BounceSound
            // A bounce is a frame where the curve value is 0.1 or less. Sounds are at least 0.2 s
            // apart, so one contact over several frames plays once.
            if (bounceScale <= 0.1f && timeSinceLastBounce > 0.2f) {
                MasterAudio.PlaySound("ThugJackalBomberBombBounce");
                timeSinceLastBounce = 0f;
            }
            #endregion
            transform.position = newPosition;
            yield return null;
        }
    }

    protected override IEnumerator AtTargetRoutine(Vector3 startPosition, CharacterStateControl source, FieldElement target, int damage, string damageUIPrefix) {
        CharacterStateControl directTarget = target.GetCharacterStateControl();
        if (directTarget) {
            // ToArray gives each ReceiveDamage call its own copy, and that copy stays valid after
            // the list is cleared below.
            StartCoroutine(directTarget.ReceiveDamage(this, source.characterModelRef.transform.position, damage, damageUIPrefix, true, true, true, true, effects.ToArray()));
        }

        List<FieldElement> targetRingList = GameField.instance.GetCustomGridAsList(target, 1, null);

        for (int i = 0; i < targetRingList.Count; ++i) {
            if (targetRingList[i] != null) {
                FieldElementObject objectRef = targetRingList[i].GetObject();
                if (objectRef && objectRef is Character) {
                    CharacterStateControl resultRef = ((Character)objectRef).characterStateControl;
                    if (resultRef != directTarget) {
                        int splashDamageTotal = 0;
                        // For example, with Scaled, damage 40 and scale 0.5, neighbours take 20.
                        // Fixed ignores the hit damage.
                        switch (splashDamageType) {
                            case SplashDamageType.Fixed:
                                splashDamageTotal = this.splashDamage;
                                break;
                            case SplashDamageType.Scaled:
                                splashDamageTotal = Mathf.RoundToInt(damage * this.splashDamageScale);
                                break;
                            default:
                                Debug.LogError("ProjectileGrenade: Unknown SplashDamageType!");
                                break;
                        }

                        StartCoroutine(resultRef.ReceiveDamage(this, resultRef.characterModelRef.transform.position, splashDamageTotal, "", true, true, true, true, effects.ToArray()));
                    }
                }
            }
        }

        // Clearing here makes registered effects apply to this hit only.
        effects.Clear();

        this.impactFX.transform.position = target.GetLocator().position;
        this.impactFX.Activate();
        this.activateFX.Deactivate();

        yield break;
    }

}
