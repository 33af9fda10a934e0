/*
 * Fires a taser dart in a straight line to a field element. On hitting a character it starts a
 * crackling line effect between the shooter's weapon and the target, then applies damage with a
 * Stun of 3 and waits for that damage to finish. DoTaserVFX runs alongside the damage for
 * timeFXIsActive seconds. Each frame it re-aims the line and the source and target effects so they
 * follow the moving models. GetWeaponAttachmentPoint supplies the start of the line.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
public class ProjectileTaser : Projectile {

    public float speed = 20.0f;
    public TriggerStandard activateFX;
    public TriggerStandard impactFX;
    public TriggerStandard taserSourceFX;
    public TriggerStandard taserTargetFX;
    public Vector3 lookDirectionOffset = Vector3.zero;
    public LineRenderer lineRenderer;
    public Gradient lineRendererGradient;
    public int textureWidth = 10;
    public int textureHeight = 2;

    public AnimatedSpriteSheet animSpriteSheet;
    public float timeFXIsActive = 1.0f;

    public string sfx;

    protected override void Awake()
    {
        base.Awake();
        // Hides the line until DoTaserVFX shows it.
        lineRenderer.gameObject.SetActive(false);
    }

    protected override IEnumerator MoveToTarget(Vector3 startPosition, CharacterStateControl source, FieldElement target, int damage, string damageUIPrefix)
    {
        Vector3 targetPosition = target.GetLocator().position;
        if (target.GetCharacter())
        {
            targetPosition = target.GetCharacter().preferredAttackTransform.position;
        }
        transform.rotation = Quaternion.LookRotation(startPosition - targetPosition);
        transform.Rotate(this.lookDirectionOffset);
        transform.position = startPosition;

        activateFX.Activate();

        // MoveTowards lands exactly on targetPosition once it is within one step, which ends this
        // exact comparison.
        while (startPosition != targetPosition)
        {
            startPosition = Vector3.MoveTowards(startPosition, targetPosition, speed * Time.deltaTime);
            transform.position = startPosition;
            yield return null;
        }
    }


    protected override IEnumerator AtTargetRoutine(Vector3 startPosition, CharacterStateControl source, FieldElement target, int damage, string damageUIPrefix)
    {
        CharacterStateControl targetCharacter = target.GetCharacterStateControl();
        // Everything below, including clearing isActive, happens only when a character stands on
        // the target element.
        if (targetCharacter)
        {
            activateFX.Deactivate();

            // Short pause after the dart disappears, before the shock starts.
            yield return new WaitForSeconds(.2f);

            StartCoroutine(DoTaserVFX(source, targetCharacter));

            PersistentEffectSetupData[] effectData = new PersistentEffectSetupData[] { new PersistentEffectSetupData(PersistentStateControl.PersistentEffectType.Stun, 3) };
            // Unlike the effect coroutine, the damage is waited on, so isActive clears 0.2 seconds
            // after the damage finishes, whether or not the effect is still running.
            yield return StartCoroutine(targetCharacter.ReceiveDamage(this, source.characterModelRef.transform.position, damage, damageUIPrefix, true, true, true, true, effectData));

        yield return new WaitForSeconds(.2f);
            isActive = false;

            yield break;
        }
    }

    private IEnumerator DoTaserVFX(CharacterStateControl source, CharacterStateControl target)
    {
        if(target.characterModelRef.animator != null)
        {
            target.characterModelRef.animator.Play("Damage");
        }

        if( !string.IsNullOrEmpty(sfx))
        {
        MasterAudio.PlaySoundAndForget(sfx);
        }

        taserSourceFX.transform.position = GetWeaponAttachmentPoint(source);
        taserTargetFX.transform.position = target.characterModelRef.preferredAttackTransform.position;

        taserSourceFX.Activate();
        taserTargetFX.Activate();

        lineRenderer.gameObject.SetActive(true);

        animSpriteSheet.StartAnimating();

        float timer = 0.0f;
        float interval = timeFXIsActive;
        while (timer < interval)
        {
            timer += Time.deltaTime;
            lineRenderer.SetPosition(0, GetWeaponAttachmentPoint(source));

            // Random.Range with ints excludes 10 and gives 1 to 9. A roll of 1 or 2 (2 in 9) aims
            // at the collider height, 8 or 9 (2 in 9) at its center, and 3 to 7 (5 in 9) at the
            // model root, which makes the arc flicker.
            int randNum = UnityEngine.Random.Range(1, 10);
            if (randNum < 3)
            {
                Vector3 top = target.characterModelRef.transform.position;
                if (target.characterModelRef.m_Collider)
                {
                    // y is set to the collider's height rather than a world-space top, while x and
                    // z stay at the model root.
                    top.y = target.characterModelRef.m_Collider.bounds.size.y;
                }
                lineRenderer.SetPosition(1, top);
            }
            else if (randNum > 7)
            {
                Vector3 middle = target.characterModelRef.transform.position;
                if (target.characterModelRef.m_Collider)
                {
                    middle = target.characterModelRef.m_Collider.bounds.center;
                }
                lineRenderer.SetPosition(1, middle);
            }
            else
            {
                lineRenderer.SetPosition(1, target.characterModelRef.transform.position);
            }

            taserSourceFX.transform.position = GetWeaponAttachmentPoint(source);
            taserTargetFX.transform.position = target.characterModelRef.preferredAttackTransform.position;

            // Updates once per frame until timeFXIsActive seconds have passed; after that the
            // effects are stopped and hidden.
            yield return new WaitForEndOfFrame();
        }

        animSpriteSheet.StopAnimating();

        lineRenderer.gameObject.SetActive(false);

        taserTargetFX.Deactivate();
        taserSourceFX.Deactivate();

        yield return null;
    }

    /// <summary>
    /// Falls back from the weapon attachment to the collider center, then to the model root.
    /// </summary>
    private Vector3 GetWeaponAttachmentPoint(CharacterStateControl source)
    {
        if (source.characterModelRef.weaponAttachmentPoint)
        {
            return source.characterModelRef.weaponAttachmentPoint.position;
        }
        else if (source.characterModelRef.m_Collider)
        {
            return source.characterModelRef.m_Collider.bounds.center;
        }

        return source.characterModelRef.transform.position;
    }
}
