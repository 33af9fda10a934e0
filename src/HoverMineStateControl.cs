/*
 * Runs a hover mine that flies onto its spawn element, counts down a lifetime of end phases and
 * then explodes, damaging the characters around it. On Init it arcs from initPosition to its
 * model's position and places proximity effectors on the surrounding elements that hold
 * collectibles. KillCharacter removes those effectors, applies splash damage once and spawns
 * pickups before the base death handling. Explode routes through KillCharacter, so timed and
 * triggered detonations take the same path.
 */
using DarkTonic.MasterAudio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HoverMineStateControl : DestructibleBarrierStateControl
{
    /// <summary>
    /// End phases left before detonation. Example: with 6, the mine is marked ready after its fifth
    /// end phase and explodes on its sixth.
    /// </summary>
    public int lifetime = 6;

    /// <summary>
    /// Rebuilt by InitAfterGrid and emptied by KillCharacter after each effector is destroyed.
    /// </summary>
    public List<FieldElementEffectorMineProximity> effectors;

    /// <summary>
    /// Set by StaticSpawnedOnGrid and not read in this class.
    /// </summary>
    [HideInInspector]
    public bool suppressAppearFX;
    /// <summary>
    /// Start point of the arrival arc that Init launches.
    /// </summary>
    public Vector3 initPosition;

    protected override IEnumerator EndPhaseCoroutine()
    {
        lifetime--;

        if (lifetime <= 0)
        {
            Explode();
        }
        else if (lifetime == 1)
        {
            (characterModelRef as HoverMine).SetReadyToBlow();
        }

        // The base end phase still runs after an explosion.
        yield return StartCoroutine(base.EndPhaseCoroutine());
    }
    public override bool IsHostile(CharacterStateControl characterController)
    {
        // Only player characters count as hostile to the mine.
        if (characterController is PlayerStateControl)
            return true;

        return false;
    }
    public override void Init(FieldElement spawnFieldElement)
    {
        base.Init(spawnFieldElement);

        // The model's current position is used as the arc's destination.
        StartCoroutine(LerpToPosition(initPosition, characterModelRef.transform.position));

        InitAfterGrid();
    }
    public override void InitAfterGrid()
    {
        // A fresh list is made on each call. Only surrounding elements whose object is a
        // Collectible get an effector, and each effector is registered with both the mine and its
        // element.
        effectors = new List<FieldElementEffectorMineProximity>();

        List<FieldElement> gridElements = GameField.instance.GetCustomGridAsList(characterFieldElement, 1);
        foreach(FieldElement fe in gridElements)
        {
            if (fe.GetObject() != null && fe.GetObject() is Collectible)
            {
                FieldElementEffectorMineProximity effectorGO = FieldElementEffectorMineProximity.GetMineEffector();
                effectorGO.transform.position = fe.GetObject().transform.position;

                effectorGO.Init(fe);
                effectorGO.RegisterParentMine(this);
                fe.RegisterFieldElementEffector(effectorGO);
                effectors.Add(effectorGO);
            }
        }
    }

    IEnumerator LerpToPosition( Vector3 startPos, Vector3 endPos)
    {
        float dist = (startPos - endPos).magnitude;
        // The flight lasts dist / 8 seconds. Example: for a distance of 4, lerpSpeed is 2 and the
        // timer reaches 1 after about 0.5 s.
        float lerpSpeed = 8f / dist;
        float timer = 0;

        Vector3 endScale = characterModelRef.scaleNode.localScale;
        // The mine grows from 30% of its final scale while it travels.
        Vector3 startScale = endScale * 0.3f;

        while (timer < 1)
        {
            timer = Mathf.Clamp01(timer + Time.deltaTime * lerpSpeed);
            characterModelRef.transform.position = Utilities.SampleParabola(startPos, endPos, 1.5f, timer);
            characterModelRef.scaleNode.localScale = Vector3.Lerp(startScale, endScale, timer);

            yield return null;
        }
    }

    public override void KillCharacter(MonoBehaviour killerIfKnown, Vector3 positionOfKiller, SpecialDeathType specialDeathType, bool informCharacterModel = true)
    {
        // Effectors are removed first so that none outlives the mine.
        foreach (FieldElementEffectorMineProximity effectorGO in effectors)
        {
            effectorGO.CleanupAndDestroy();
        }
        effectors.Clear();

        killedFX.transform.position = characterModelRef.transform.position;
        killedFX.Activate();

        // volumeDamageCalculated limits splash damage to one application even if KillCharacter
        // runs again.
        if (!volumeDamageCalculated)
        {
            volumeDamageCalculated = true;

            List<FieldElement> gridElements = GameField.instance.GetCustomGridAsList(characterFieldElement, 1);
            for (int i = 0; i < gridElements.Count; i++)
            {
                if (gridElements[i] != null)
                {
                    FieldElementObject feo = gridElements[i].GetObject();
                    // Every other character in the surrounding grid takes splashDamage, whether
                    // player or not. The mine's own health is set to zero inside this loop.
                    if (feo is Character && feo != characterModelRef)
                    {
                        Character characterObject = feo as Character;
                        currHealth = 0;

                        if (characterObject.characterStateControl.IsAlive())
                            StartCoroutine(characterObject.characterStateControl.ReceiveDamage(this, characterModelRef.transform.position, splashDamage, "", false, false, true, false));

                        if (!characterObject.characterStateControl.IsAlive())
                            Debug.Log("hover mine killed "+characterObject.transform.name);
                    }
                }
            }
        }

        PickupControl.instance.SpawnPickupsEnemyKilled(characterFieldElement);

        // The death type passed on is always None, whatever the caller gave.
        base.KillCharacter(killerIfKnown, positionOfKiller, SpecialDeathType.None, informCharacterModel);
    }
    public void StaticSpawnedOnGrid()
    {
        suppressAppearFX = true;
    }
    public void Explode(bool doSFX = false)
    {
        // The sound plays only when requested, and the mine is passed as its own killer.
        if (doSFX)
            MasterAudio.PlaySoundAndForget("MineProximity");

        KillCharacter(this, characterModelRef.transform.position, SpecialDeathType.Explosive);
    }
}
