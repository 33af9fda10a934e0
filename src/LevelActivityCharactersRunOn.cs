/*
 * Runs characters of the configured types onto the field. Each is turned from its field locator
 * toward the world origin and marked preSpawned. It is then grown from near-zero scale while it
 * slides from backwardsDistance away into its own position. Each run is a separate coroutine with
 * random jitter; StartActivity waits only timeToRunOn seconds, so some runs can end just after it
 * returns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelActivityCharactersRunOn : LevelActivity
{
    public string runAnim = "Run";
    public string idleAnim = "Idle";
    /// <summary>
    /// The start point lies this many units from the character's place, on the side toward
    /// runFromDirection.
    /// </summary>
    public float backwardsDistance = 2f;
    public float timeToRunOn = 1f;
    public CharacterType[] characterTypes;
    public Transform runFromDirection;

    public override IEnumerator StartActivity()
    {
        List<CharacterStateControl> charactersFound = new List<CharacterStateControl>();
        for(int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
        {
            if(IsTarget(MasterControl.instance.characterTurnList[i]))
            {
                charactersFound.Add(MasterControl.instance.characterTurnList[i]);
            }
        }

        for(int i = 0; i < charactersFound.Count; i++)
        {
            // Every target is turned and flagged before any run begins, so all are set up in the
            // same frame.
            charactersFound[i].characterModelRef.SetRotationFromLookDirection(Character.CreateDirectionVectorRightAngles(charactersFound[i].characterFieldElement.GetLocator().position, Vector3.zero), true);
            charactersFound[i].preSpawned = true;
        }

        for(int i = 0;  i < charactersFound.Count; i++)
        {
            StartCoroutine(RunCharacterOnScreen(charactersFound[i]));
        }

        yield return new WaitForSeconds(timeToRunOn);
    }

    private IEnumerator RunCharacterOnScreen(CharacterStateControl character)
    {
        character.characterModelRef.SetRotationFromLookDirection(Character.CreateDirectionVectorRightAngles(character.characterFieldElement.GetLocator().position, Vector3.zero), true);
        // For example, a character at (4,0,0) with runFromDirection at (10,0,0) and
        // backwardsDistance 2 gets dir (-1,0,0) and runs from (6,0,0) to (4,0,0).
        Vector3 dirFromRunOn = (character.characterModelRef.transform.position - runFromDirection.position).normalized;
        Vector3 runTo = character.characterModelRef.transform.position;
        Vector3 runFrom = character.characterModelRef.transform.position + (dirFromRunOn * (backwardsDistance * -1f));

        float lerp = 0f;
        // The duration jitters by ±0.1 s and the start waits up to 0.075 s; with timeToRunOn 1 the
        // speed lies between about 0.91 and 1.11 per second.
        float speed = 1f / (timeToRunOn + Random.Range(-0.1f, 0.1f));

        yield return new WaitForSeconds(Random.Range(0f, 0.075f));

        // ScaleCharacter activates the model object and grows it in parallel with the slide.
        StartCoroutine(ScaleCharacter(character));
        character.characterModelRef.animator.Play(runAnim);

        while (lerp < 1f)
        {
            lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
            character.characterModelRef.transform.position = Vector3.Lerp(runFrom, runTo, lerp);
            yield return null;
        }
        character.characterModelRef.animator.CrossFade(idleAnim, 0.1f);
    }

    /// <summary>
    /// Compares the type with each entry of characterTypes; an empty array matches nothing.
    /// </summary>
    public bool IsTarget(CharacterStateControl characterControl)
    {
        for(int i = 0; i < characterTypes.Length; i++)
        {
            if (characterTypes[i] == characterControl.characterType) return true;
        }
        return false;
    }

    /// <summary>
    /// Grows the scale node from 0.001 to its default scale; speed 2 makes this take about 0.5 s,
    /// whatever the run length.
    /// </summary>
    private IEnumerator ScaleCharacter(CharacterStateControl characterControl)
    {
        characterControl.characterModelRef.gameObject.SetActive(true);
        Vector3 startScale = Vector3.one * 0.001f;
        Vector3 endScale = characterControl.characterModelRef.scaleNodeDefaultScale;
        float lerp = 0f;
        float speed = 2f;
        while (lerp < 1f)
        {
            lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
            characterControl.characterModelRef.scaleNode.localScale = Vector3.Lerp(startScale, endScale, lerp);
            yield return null;
        }
    }
}
