using System.Collections;
using UnityEngine;

/// <summary>
/// This is a relatively simple controller which randomly targets some enemy for its character to look at
/// 
/// Currently this looks at an enemy's preferred attack target
/// </summary>
public class LookAtController : MonoBehaviour
{

    public Transform lookAtGoal;

    private Animator animator;
    private Character character;

    private Transform lookAtTarget;

    // Current and target weight, for blending
    private float weight;
    private float weightTarget;
    private float weightTransitionSpeed;

    private bool findTargets;
    private float lookTimer;

    private Coroutine lookForTargetsRoutine;

    void Awake()
    {
        animator = GetComponent<Animator>();
        character = GetComponent<Character>();

        weight = 0.0f;
        weightTarget = 0.0f;
        weightTransitionSpeed = 0.2f;
    }

    void Update()
    {
        // A lerp driven by frame time moves slowly at a speed of 0.2, so the blend eases toward
        // its target over several seconds.
        weight = Mathf.Clamp01(Mathf.Lerp(weight, weightTarget, Time.deltaTime * weightTransitionSpeed));

        if (lookAtTarget)
        {
            lookAtGoal.position = Vector3.Lerp(lookAtGoal.position, lookAtTarget.position, Time.deltaTime * 1.0f);
        }
    }

    /// <summary>
    /// Simple interface to tell this script to randomly look at targets
    /// </summary>
    /// <param name="doLookForTargets"></param>
    public void FindTargets(bool doLookForTargets)
    {
        // Calls that repeat the current state do nothing. The coroutine only starts when none is
        // already stored.
        if (doLookForTargets != findTargets)
        {
            findTargets = doLookForTargets;
            if (findTargets && lookForTargetsRoutine == null)
            {
                lookForTargetsRoutine = StartCoroutine(FindTargetsCoroutine());
            }
        }
    }

    /// <summary>
    /// The randomized looking behavior
    /// </summary>
    /// <returns></returns>
    IEnumerator FindTargetsCoroutine()
    {
        while (findTargets)
        {
            // The weight is clamped to 0 or more, so this wait never blocks.
            while (weight < 0.0f)
            {
                yield return null;
            }
            Transform chosenTarget = GetRandomHostileTarget();
            if (chosenTarget)
            {
                lookAtTarget = chosenTarget;
                weightTarget = 1.0f;
            }
            else
            {
                weightTarget = 0.0f;
            }

            // Each target is watched for 3 to 8 seconds, then the character looks away for 3 to 7
            // seconds.
            float timeLookingAtTarget = Random.Range(3.0f, 8.0f);
            while (timeLookingAtTarget > 0.0f && findTargets)
            {
                timeLookingAtTarget -= Time.deltaTime;
                yield return null;
            }

            weightTarget = 0.0f;

            float timeLookingAway = Random.Range(3.0f, 7.0f);
            yield return new WaitForSeconds(timeLookingAway);
        }
        // Clears the target weight when the search stops.
        weightTarget = 0.0f;
        lookForTargetsRoutine = null;
    }

    /// <summary>
    /// Unity animator callback for IK updates
    /// </summary>
    void OnAnimatorIK()
    {
        // The look-at weight is always 1 here, so the blended weight field does not reach the IK.
        animator.SetLookAtWeight(1.0f, 0.3f, 0.7f, 0.0f, 0.5f);
        if (lookAtTarget)
        {
            animator.SetLookAtPosition(lookAtGoal.position);
        }
    }

    /// <summary>
    /// Figure out a random hostile character to look at and return their preferred attack target
    /// </summary>
    /// <returns></returns>
    Transform GetRandomHostileTarget()
    {
        int[] randomCharacter = Utilities.RandomIntArray(MasterControl.instance.characterTurnList.Count);

        for (int i = 0; i < randomCharacter.Length; i++)
        {
            CharacterStateControl potentialTarget = MasterControl.instance.characterTurnList[randomCharacter[i]];

            // Barriers and the current target are excluded, so the next pick is a different
            // hostile character.
            if (character.characterStateControl.IsHostile(potentialTarget) && potentialTarget.characterType != CharacterType.Barrier && potentialTarget.characterModelRef.preferredAttackTransform != lookAtTarget)
            {
                return potentialTarget.characterModelRef.preferredAttackTransform.transform;
            }
        }

        return null;
    }
}
