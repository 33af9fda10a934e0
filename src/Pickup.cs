/*
 * Base for field pickups that arc into place, wait to be collected and then go back to the
 * "PooledObjects" pool. Spawn registers the pickup with PickupControl, places it on a FieldElement
 * and runs a coroutine that flies the render root from a start point while scaling it up, after
 * which an optional countdown begins. The countdown drops by one each time a player's turn starts,
 * through a turnStartedEvents subscription held while the object is enabled. Collection goes
 * through PickedUp, which reports to achievements, the level and PickupControl, plays the
 * picked-up effect and ends in DestroyMe. Subclasses supply PickupHeight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;


public abstract class Pickup : MonoBehaviour
{
    public enum PickupBehaviour
    {
        Always,
        NoEnemiesInEasy,
        NoEnemies,
    }
    public PickupBehaviour pickupBehaviour = PickupBehaviour.Always;
    public PickupControl.PickupType pickupType;
    public Transform renderRoot;
    /// <summary>
    /// Start scale of the spawn tween, one fifth of the authored scale, e.g. (1,1,1) becomes
    /// (0.2,0.2,0.2).
    /// </summary>
    protected Vector3 renderRootSpawnScale;
    protected Vector3 renderRootBaseScale;
    public AnimationCurve flashPickupCurve;
    public TriggerStandard spawnFXTrigger;
    public TriggerStandard spawnFXParented;
    public TriggerStandard spawnCompleteTrigger;
    public TriggerStandard pickedUpTrigger;
    /// <summary>
    /// Number of player turn starts a landed pickup survives before it disappears.
    /// </summary>
    protected int autoDestructTime = 4;
    protected int autoDestructCount;
    public bool playSpawnFXOnAutoDestruct = true;
    public bool autoDestruct = true;

    public string sfxSpawn;
    public string sfxPickUp;

    public bool isStolen;

    
    public bool isActive { get; protected set; }

    private bool isHidden;
    protected FieldElement fieldElement;
    /// <summary>
    /// Collected in Start; SetRenderState does nothing until then.
    /// </summary>
    protected Renderer[] renders;    // renderers in item

    public abstract float PickupHeight();

    void OnEnable()
    {
        MasterControl.instance.turnStartedEvents += CharacterTurnStarts;
    }

    void OnDisable()
    {
        // Guarded so nothing is touched when MasterControl.instance is null or already destroyed.
        if (MasterControl.instance)
        {
            MasterControl.instance.turnStartedEvents -= CharacterTurnStarts;
        }
    }

    protected virtual void Awake()
    {
        renderRootSpawnScale = renderRoot.localScale * 0.2f;
        renderRootBaseScale = renderRoot.localScale;
    }

    protected virtual void Start()
    {
        // Renderers start off and are enabled only once a spawn routine runs.
        renders = GetComponentsInChildren<Renderer>();
        SetRenderState(false);
    }

    public virtual void PickedUp(CharacterStateControl characterStateControl)
    {
        // Cleared first so the auto-destruct and coin spin loops stop at their next check.
        isActive = false;
        SetRenderState(false);
        
        if (!string.IsNullOrEmpty(sfxPickUp))
            MasterAudio.PlaySound(sfxPickUp);

        if (characterStateControl is PlayerStateControl)
        {
            RCAchievements.instance.PickupCollected(this, characterStateControl);
        }

        if (characterStateControl is PlayerStateControl)
        {
            LevelControl currLevelControl = MasterControl.instance.currLevelControl;
            if (currLevelControl)
            {
                currLevelControl.PickedUpItem(pickupType);
            }
        }

        // StartCoroutine cannot run on an inactive GameObject, so the effect and DestroyMe are
        // skipped then; PickupControl is still told below.
        if (gameObject.activeSelf)
        {
            StartCoroutine(PickedUpRoutine());
        }
        PickupControl.instance.GotPickup(characterStateControl, this);
    }

    private IEnumerator PickedUpRoutine()
    {
        if (pickedUpTrigger)
        {
            pickedUpTrigger.Activate();
            while (pickedUpTrigger.isActivated)
                yield return null;
        }
        DestroyMe();
    }

    public void Spawn(FieldElement fieldElement, float delay = 0)
    {
        // Starts the flight from the field element's own position, so the pickup appears where it
        // sits.
        Spawn(fieldElement, fieldElement.transform.position, 0);
    }

    public virtual void Spawn(FieldElement fieldElement, Vector3 fromPosition, float delay = 0, bool doFX = true)
    {
        PickupControl.instance.RegisterActivePickup(this);
        this.fieldElement = fieldElement;
        fieldElement.PlacePickup(this);
        isActive = true;

        if (spawnFXTrigger)
        {
            spawnFXTrigger.transform.localPosition = Vector3.zero;
        }

        if (pickedUpTrigger)
        {
            pickedUpTrigger.transform.localPosition = Vector3.zero;
        }

   // Stops any routine left from earlier use of this object, such as an auto-destruct countdown or
   // a hide, before the new spawn flight starts.
   this.StopAllCoroutines();
        
        StartCoroutine(SpawnFromPositionRoutine(fieldElement, fromPosition, delay, doFX));
    }

    protected virtual IEnumerator SpawnFromPositionRoutine(FieldElement fieldElement, Vector3 fromPosition, float delay, bool doFX)
    {
        yield return new WaitForSeconds(delay);
        if (spawnFXTrigger)
        {
            spawnFXTrigger.transform.position = fromPosition;
            if (doFX)
                spawnFXTrigger.Activate();
        }

        SetRenderState(true);
        if (spawnFXParented)
        {
            spawnFXParented.Activate();
        }

        Vector3 toPosition = transform.position;

        Vector3 dir = fromPosition - toPosition;
        dir.Normalize();

        float lerp = 0;
        float speed = 2;
        // At speed 2 the flight takes about half a second, and the scale grows with the same lerp.
        while (lerp < 1)
        {
            lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
            renderRoot.position = Utilities.SampleParabola(fromPosition, toPosition, 1, lerp);
            renderRoot.localScale = Vector3.Lerp(renderRootSpawnScale, renderRootBaseScale, lerp);
            yield return 0;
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
        if (!string.IsNullOrEmpty(sfxSpawn))
            MasterAudio.PlaySoundAndForget(sfxSpawn);

        // Started only after landing, so the countdown of autoDestructTime applies from then on.
        if (autoDestruct)
        {
            autoDestructCount = autoDestructTime;
            StartCoroutine(AutoDestructRoutine());
        }
    }

    public void SpawnForCratePickup(FieldElement startElement, CharacterStateControl receivingCharacter)
    {
        // Flies the item from the crate's locator to the receiving character after 0.6 seconds and
        // collects it at once; unlike Spawn it does not register the pickup or place it on a field
        // element.
        StartCoroutine(SpawnFromCrateRoutine(startElement, receivingCharacter, 0.6f));
    }

    protected virtual IEnumerator SpawnFromCrateRoutine(FieldElement startElement, CharacterStateControl pickupCharacter, float delay)
    {
        yield return new WaitForSeconds(delay);
        Vector3 fromPosition = startElement.GetLocator().transform.position;
        if (spawnFXTrigger)
        {
            spawnFXTrigger.transform.position = fromPosition;
            spawnFXTrigger.Activate();
        }

        SetRenderState(true);
        if (spawnFXParented)
        {
            spawnFXParented.Activate();
        }

        Vector3 toPosition = pickupCharacter.characterModelRef.transform.position;

        Vector3 dir = fromPosition - toPosition;
        dir.Normalize();

        float lerp = 0;
        float speed = 2;
        while (lerp < 1)
        {
            lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
            renderRoot.position = Utilities.SampleParabola(fromPosition, toPosition, 2, lerp);
            renderRoot.localScale = Vector3.Lerp(renderRootSpawnScale, renderRootBaseScale, lerp);
            yield return 0;
        }
        if (spawnCompleteTrigger)
        {
            spawnCompleteTrigger.transform.position = pickupCharacter.characterModelRef.transform.position;
            spawnCompleteTrigger.Activate();
        }
        if (!string.IsNullOrEmpty(sfxSpawn))
            MasterAudio.PlaySoundAndForget(sfxSpawn);


        if (pickedUpTrigger)
        {
            pickedUpTrigger.transform.position = pickupCharacter.characterModelRef.transform.position;
        }

        // The crate route ends by collecting the pickup directly for the receiving character.
        PickedUp(pickupCharacter);

        yield return null;
    }

    public int GetAutoDestructCount()
    {
        return autoDestructCount;
    }

    private void CharacterTurnStarts(CharacterStateControl stateControl)
    {
        // Only player turns count down, so other characters' turns never shorten a pickup's life.
        if (stateControl is PlayerStateControl)
            autoDestructCount--;
    }

    /// <summary>
    /// Example with autoDestructTime 4: after three player turn starts the count is 1 and the
    /// pickup pulses; the fourth brings it to 0 and it is removed. Each phase gives up as soon as
    /// the pickup is no longer active, e.g. once collected.
    /// </summary>
    protected  IEnumerator AutoDestructRoutine()
    {
        // while we are still waay early in our life..
        while (autoDestructCount > 1)
        {
            if (!isActive)
                yield break;
            yield return null;
        }

        // flash!
        while (autoDestructCount == 1)
        {
            // pop effect one
            float flashSpeed = 2;
            float flashLerp = 0;
            
            // One pulse takes half a second, scaling by flashPickupCurve; a pulse already under
            // way finishes before a count change is seen.
            while (flashLerp < 1)
            {
                flashLerp = Mathf.Clamp01(flashLerp + Time.deltaTime * flashSpeed);
                renderRoot.transform.localScale = renderRootBaseScale * flashPickupCurve.Evaluate(flashLerp);

                if (!isActive)
                    yield break;

                yield return null;
            }
            yield return null;
        }

        isActive = false;
        SetRenderState(false);
        if (playSpawnFXOnAutoDestruct && spawnFXTrigger)
        {
            // Plays only when a spawn FX trigger is assigned.
            spawnFXTrigger.transform.position = transform.position;
            spawnFXTrigger.Activate();
            // DestroyMe follows only once the effect has finished.
            while (spawnFXTrigger.isActivated)
                yield return null;
        }
        DestroyMe();
       
    }

    public void DestroyMe()
    {
        // Stops every routine on this pickup first, so nothing moves or rescales it after it goes
        // back to the pool.
        StopAllCoroutines();
        isActive = false;
        SetRenderState(false);
        if (fieldElement)
        {
            fieldElement.RemovePickup(this);
        }
        PickupControl.instance.DeregisterPickup(this);
        PathologicalGames.PoolManager.Pools["PooledObjects"].Despawn(transform);
    }

    
    protected void SetRenderState(bool rendersOn)
    {
        if (renders == null)
            return;
        for (int i = 0; i < renders.Length; i++)
        {
            // Renderers tagged "Ignore" keep whatever state they have.
            if(renders[i].gameObject.CompareTag("Ignore") == false)
                renders[i].enabled = rendersOn;
        }
    }

    public IEnumerator AutoCollectMoveTo(CharacterStateControl character, float delay, float speedScalar = 1)
    {
        yield return new WaitForSeconds(delay);

        ((TriggerPickupAutoCollect)EnvironmentControl.instance.GetPickupAutoCollectTrailFX()).Activate(this);

        Vector3 originalPosition = transform.position;

        // Used only for the distance; the loop re-reads the target every frame, so the pickup
        // follows a moving character.
        Vector3 toWorld = character.characterModelRef.preferredAttackTransform.position;

        float distance = (originalPosition - toWorld).magnitude;
        float lerp = 0; 
        // Speed is inverse to distance, which keeps travel time near distance times 0.03 seconds
        // divided by speedScalar: 10 units gives a speed of about 3.33, so roughly 0.3 seconds.
        float movementSpeed = (1f / ((distance * 0.03f) ))*speedScalar;

        while (lerp < 1)
        {
            lerp = Mathf.Clamp01(lerp + Time.deltaTime * movementSpeed);
            // easeInCirc starts slow and speeds up toward the character.
            float tweenedValue = EaseHelper.GetTweenValue(0, 1, lerp, EaseHelper.EaseType.easeInCirc);
            Vector3 pos = Vector3.Lerp(originalPosition, character.characterModelRef.preferredAttackTransform.position, tweenedValue);
            transform.position = pos;
            yield return null;
        }
        PickedUp(character);
    }

    public void HidePickup()
    {
        // The flag lets a later ShowPickup stop this routine mid-tween and keeps it from
        // deactivating the render root afterwards.
        this.isHidden = true;
        StartCoroutine(Hide());
    }

    IEnumerator Hide()
    {
        float lerp = 0;
        float speed = 5;
        // At speed 5 the shrink takes about 0.2 seconds.
        while (lerp < 1 && this.isHidden)
        {
            lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
            renderRoot.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, lerp);
            yield return null;
        }

        if (this.isHidden)
        {
            this.renderRoot.gameObject.SetActive(false);
        }
    }

    public void ShowPickup()
    {
        // Clearing the flag stops a running Hide at its next check.
        this.isHidden = false;
        StartCoroutine(Show());
    }

    IEnumerator Show()
    {
        this.renderRoot.gameObject.SetActive(true);
        float lerp = 0;
        float speed = 5;
        while (lerp < 1 && !this.isHidden)
        {
            lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
            renderRoot.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, lerp);
            yield return null;
        }
    }
}
