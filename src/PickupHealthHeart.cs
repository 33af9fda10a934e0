/*
 * A heart pickup that heals the character who collects it. Awake picks the heal amount from the
 * saved difficulty. Spawn turns the heart toward the main camera, arcs it in from a start point,
 * then spins it every frame while the pickup is active. On pickup it plays a heal effect and
 * clears fire, poison, bleed and action drain. It leaves a curse in place but changes its
 * duration. Finally it shows the heal text and applies the health change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class PickupHealthHeart : Pickup
{
    public TriggerPersistentEffectFX hpRecoverFXTrigger;
    /// <summary>
    /// Only Easy difficulty uses healAmountEasy; every other difficulty uses healAmountNormal.
    /// </summary>
    public int healAmountNormal = 15;
    public int healAmountEasy = 20;

    /// <summary>
    /// Passed to ReplaceEffectDuration for the Cursed effect when the collector is cursed.
    /// </summary>
    public int extendsCurseByTurns = 3;

    private int healAmount;

    public Renderer evidenceRenderer;
    public Vector3 rotationOffset;
    public Vector3 rotationSpeed;
    /// <summary>
    /// Height of evidenceRenderer's bounds, returned by PickupHeight.
    /// </summary>
    private float height;


    protected override void Awake()
    {
        height = evidenceRenderer.bounds.size.y;

        if (SaveControl.instance.GetDifficulty() == SaveControl.Difficulty.Easy)
        {
            healAmount = healAmountEasy;
        }
        else
        {
            healAmount = healAmountNormal;
        }

       base.Awake();
    }

    public override float PickupHeight()
    {
        return height;
    }

    public override void Spawn(FieldElement fieldElement, Vector3 fromPosition, float delay = 0, bool doFX = true)
    {
        // Measured again at spawn so PickupHeight matches the renderer's bounds at that moment.
        height = evidenceRenderer.bounds.size.y;

        // Rotation is set before base.Spawn so the spawn routine starts with the heart already
        // facing the camera.
        FaceCamera();
        base.Spawn(fieldElement, fromPosition, delay, doFX);

        StartCoroutine(RotateMe());
    }

    IEnumerator RotateMe()
    {
        while (isActive)
        {
            // Transform.Rotate takes Euler degrees, so a rotationSpeed of (0, 90, 0) gives a
            // quarter turn per second.
            renderRoot.Rotate(rotationSpeed * Time.deltaTime);
            yield return null;
        }
    }


    public override void PickedUp(CharacterStateControl characterStateControl)
    {
        base.PickedUp(characterStateControl);

        //character healing effect

        if(hpRecoverFXTrigger != null)
        {
            hpRecoverFXTrigger.Activate(characterStateControl.characterModelRef.gameObject);
        }

        // if character has any of these bad effects, they should be cleansed but curse remains untouched
        if(characterStateControl.persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Fire)   ||
            characterStateControl.persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Poison)  ||
            characterStateControl.persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Bleed)   ||
            characterStateControl.persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Action_Drained)
            )
        {
            // remove effects
            characterStateControl.persistentStateControl.RemoveEffect(PersistentStateControl.PersistentEffectType.Fire);
            characterStateControl.persistentStateControl.RemoveEffect(PersistentStateControl.PersistentEffectType.Poison);
            characterStateControl.persistentStateControl.RemoveEffect(PersistentStateControl.PersistentEffectType.Bleed);
            characterStateControl.persistentStateControl.RemoveEffect(PersistentStateControl.PersistentEffectType.Action_Drained);

            //show data to UI
            string restoredText = I2.Loc.ScriptLocalization.Pickup.Restored;
            // The Restored message appears once, and only when at least one of the four effects
            // was present.
            characterStateControl.characterModelRef.DisplayUIInfo(restoredText);
        }

        //curse extending effect
        if (characterStateControl.persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Cursed))
        {
            // The curse is not removed; its duration is handed to ReplaceEffectDuration with
            // extendsCurseByTurns, and a swipe message reports it.
            characterStateControl.persistentStateControl.ReplaceEffectDuration(PersistentStateControl.PersistentEffectType.Cursed, extendsCurseByTurns);

            //show data to UI
            UIPowerInfoSwipe.instance.ActivateOnCharacter(characterStateControl.characterModelRef, I2.Loc.ScriptLocalization.Pickup.CurseExtended, true);
        }

        //health restoring
        string healString = "+" + I2.Loc.ScriptLocalization.UI.GetHealth;
        // The localized text uses "#" for the amount, so "+# HP" with healAmount 20 becomes "+20
        // HP".
        healString = healString.Replace("#", healAmount.ToString());

        characterStateControl.characterModelRef.DisplayUIInfo(healString);

        characterStateControl.ModifyHealth(healAmount, true);
    }

    void FaceCamera()
    {
        // Takes the direction from the camera to the pickup and keeps only its yaw, so the heart
        // turns toward the camera without tilting. rotationOffset is then added on top.
        Vector3 eulerRotation = Quaternion.LookRotation(transform.position - Camera.main.transform.position).eulerAngles;
        eulerRotation.x = 0;
        eulerRotation.z = 0;

        eulerRotation += rotationOffset;

        transform.rotation = Quaternion.Euler(eulerRotation);
    }

    protected override IEnumerator SpawnFromPositionRoutine(FieldElement fieldElement, Vector3 fromPosition, float delay, bool doFX)
    {
        // Overrides the base spawn routine. It waits the caller's delay, sets up triggers, then
        // animates the render root along an arc from fromPosition.
        yield return new WaitForSeconds(delay);

        if (spawnFXTrigger)
        {
            // The spawn effect is placed where the heart comes from. It plays only when doFX is
            // true, while spawnCompleteTrigger below plays either way.
            spawnFXTrigger.transform.position = fromPosition;
            if (doFX)
            {
                spawnFXTrigger.Activate();
            }
        }

        if (spawnFXParented)
        {
            if (doFX)
            {
                spawnFXParented.Activate();
            }     
        }

        if (spawnCompleteTrigger)
        {
            spawnCompleteTrigger.transform.localPosition = Vector3.zero;
            spawnCompleteTrigger.Activate();
        }

        if (pickedUpTrigger)
        {
            pickedUpTrigger.transform.localPosition = Vector3.zero;
        }

        // The heart stays hidden for 0.25 s after the effects start.
        yield return new WaitForSeconds(0.25f);
        SetRenderState(true);

        // The object's own position is the resting spot; only renderRoot moves along the arc, with
        // a height of 1.
        Vector3 toPosition = gameObject.transform.position;
        (fromPosition - toPosition).Normalize();

        float lerp = 0;
        // With speed 2 the arc takes 0.5 s.
        float speed = 2;

        while (lerp < 1)
        {
            lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
            renderRoot.position = Utilities.SampleParabola(fromPosition, toPosition, 1, lerp);
            // Scale grows from the spawn scale to the base scale in step with the arc.
            renderRoot.localScale = Vector3.Lerp(renderRootSpawnScale, renderRootBaseScale, lerp);
            yield return null;
        }

        if (autoDestruct)
        {
            // The countdown is reset to the full autoDestructTime before the destruct routine
            // starts.
            autoDestructCount = autoDestructTime;
            StartCoroutine(AutoDestructRoutine());
        }
    }

}
