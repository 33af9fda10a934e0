/*
 * Animates one reel of a slot-machine style wheel that spins about its X axis and lands on a
 * SpecialPower type. SpinMe starts a coroutine that eases the wheel through a computed number of
 * sections, reads the result, swaps in a material matching that result and fires the completion
 * effects. Callers poll isComplete and spinResult to learn when a spin ends and what it gave.
 * ScaleUp, HideWheel and AutoSpin are separate visual steps that callers start themselves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISlotWheel : MonoBehaviour
{
    public SpecialPower.SpecialType[] sectionTypes;
    public Transform rotationNode;
    public TriggerStandard completeFX;

    public Renderer wheelRenderer;
    public Renderer completeQuad;

    public Material justiceMaterial;
    public Material meleeMaterial;
    public Material healthMaterial;
    public Material rangedMaterial;
    public Material willMaterial;

    float autoSpinSpeed = 0;
    bool isAutospinning = false;

    /// <summary>
    /// The angle of one section. With 5 section types each section spans 72 degrees.
    /// </summary>
    float sectionDegrees
    {
        get
        {
            return 360f / sectionTypes.Length;
        }
    }

    public SpecialPower.SpecialType spinResult
    {
        get;
        private set;
    }

    /// <summary>
    /// Set false when a spin starts and true only after the result, material and effects are
    /// applied.
    /// </summary>
    public bool isComplete
    {
        get;
        private set;
    }

    public void Init()
    {
        wheelRenderer.enabled = false;

        rotationNode.rotation = Quaternion.identity;
    }

    public void SpinMe(int wheelIndex, int riggedResult = -1)
    {
        isComplete = false;
        // The coroutine runs on this MonoBehaviour, so disabling the object stops it before
        // isComplete becomes true.
        StartCoroutine(SpinWheel(wheelIndex, riggedResult));
    }

    void Update()
    {
        if (isAutospinning)
        {
            // Adds autoSpinSpeed degrees per second about X, independent of frame rate, until
            // StopAutoSpinning is called.
            rotationNode.Rotate(new Vector3(autoSpinSpeed * Time.deltaTime, 0f, 0f));
        }
    }

    public void AutoSpin(float speed)
    {
        isAutospinning = true;
        autoSpinSpeed = speed;
    }

    public void StopAutoSpinning()
    {
        isAutospinning = false;
    }

    public IEnumerator ScaleUp()
    {
        Vector3 scaleFrom = new Vector3(0, 0, 0);
        Vector3 scaleTo = new Vector3(1, 1, 1);
        float lerp = 0.0f;
        // A speed of 10 grows the node from zero to full scale in about 0.1 seconds.
        float speed = 10f;

        wheelRenderer.enabled = true;

        while (lerp < 1)
        {
            lerp += Time.deltaTime * speed;
            lerp = Mathf.Clamp01(lerp);

            rotationNode.localScale = Vector3.Lerp(scaleFrom, scaleTo, lerp);

            yield return null;
        }
    }


    IEnumerator SpinWheel(int wheelIndex, int riggedResult)
    {
        completeQuad.enabled = false;

        Vector3 scaleFrom = new Vector3(0, 0, 0);
        Vector3 scaleTo = new Vector3(1, 1, 1);
        float lerp = 0.0f;
        float speed = 10f;

        // Sets the rotation to zero, using the zero vector, so every spin starts from the same
        // angle.
        rotationNode.transform.localEulerAngles = scaleFrom;

        wheelRenderer.enabled = true;

        // Both the three full cycles and the head start are whole multiples of the section count,
        // so only the rigged or random offset changes where the wheel stops within a turn. A
        // higher wheelIndex adds one more full turn, so later wheels spin longer and stop later.
        int fullSectionCycles = sectionTypes.Length * 3;
        int headStart = sectionTypes.Length;
        int spinThisNumberOfSections = fullSectionCycles + (headStart * (wheelIndex + 1));

        if (riggedResult != -1)
        {
            spinThisNumberOfSections += riggedResult;
        }
        else
        {
            // Random.Range with int arguments excludes the upper bound, so the offset runs from 0
            // to the section count minus one. For example, with 5 sections, wheel 0 and an offset
            // of 2, the total is 15 + 5 + 2 = 22 sections, which is 1584 degrees, or four full
            // turns plus 144.
            spinThisNumberOfSections += Random.Range(0, sectionTypes.Length);
        }

        Vector3 fromRotationEuler = new Vector3(0, 0, 0);
        Vector3 toRotationEuler = new Vector3(spinThisNumberOfSections * sectionDegrees, 0, 0);

        lerp = 0f;
        // Spin time grows with distance at 0.03 seconds per section, so 22 sections take 0.66
        // seconds. The ease-out sine slows the wheel toward the end.
        float spinTime = .03f * spinThisNumberOfSections;
        speed = 1f / spinTime;
        while (lerp < 1)
        {
            lerp += Time.deltaTime * speed;
            lerp = Mathf.Clamp01(lerp);

            float easedLerp = EaseHelper.GetTweenValue(0f, 1f, lerp, EaseHelper.EaseType.easeOutSine);

            rotationNode.rotation = Quaternion.Euler(Vector3.Lerp(fromRotationEuler, toRotationEuler, easedLerp));

            yield return null;
        }

        // Determine type

        spinResult = sectionTypes[Utilities.IntRepeat(spinThisNumberOfSections, sectionTypes.Length)];

        yield return new WaitForSeconds(.2f);

        wheelRenderer.enabled = false;

        // When the result is not one of the five handled types, the quad's material is set to
        // null.
        completeQuad.sharedMaterial = MatchTypeToMaterial();

        completeFX.Activate();
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("LuckyShotRevealTile");

        isComplete = true;
    }

    public IEnumerator HideWheel(float delay, float time)
    {
        yield return new WaitForSeconds(delay);

        completeFX.Deactivate();

        Vector3 scaleFrom = new Vector3(0, 0, 0);
        Vector3 scaleTo = new Vector3(1, 1, 1);
        float lerp = 0.0f;
        // The duration is 1/time, so time must be non-zero.
        float speed = 1f / time;

        while (lerp < 1)
        {
            lerp += Time.deltaTime * speed;
            lerp = Mathf.Clamp01(lerp);

            rotationNode.localScale = Vector3.Lerp(scaleFrom, scaleTo, lerp);

            yield return null;
        }

        wheelRenderer.enabled = false;
    }

    Material MatchTypeToMaterial()
    {
        switch (spinResult)
        {
            case SpecialPower.SpecialType.Health:
                {
                    return healthMaterial;
                }
            case SpecialPower.SpecialType.Justice:
                {
                    return justiceMaterial;
                }
            case SpecialPower.SpecialType.Melee:
                {
                    return meleeMaterial;
                }
            case SpecialPower.SpecialType.Ranged:
                {
                    return rangedMaterial;
                }
            case SpecialPower.SpecialType.Will:
                {
                    return willMaterial;
                }
        }

        return null;
    }

    int GetDebugSlotPosition(int wheelIndex)
    {
        int fullSectionCycles = sectionTypes.Length * 3;
        int headStart = sectionTypes.Length;
        int result = fullSectionCycles + (headStart * (wheelIndex + 1));

        UISlotWheelControl.Result debugMe = UISlotWheelControl.instance.debugThisResult;

        if (debugMe == UISlotWheelControl.Result.FourOfAKind)
        {
            result += 1;
        }
        else if (debugMe == UISlotWheelControl.Result.OnePair)
        {
            if (wheelIndex == 0)
            {
                result += 1;
            }

            if (wheelIndex == 1)
            {
                result += 1;
            }

            if (wheelIndex == 2)
            {
                result += 2;
            }

            if (wheelIndex == 3)
            {
                result += 3;
            }
        }
        else if (debugMe == UISlotWheelControl.Result.ThreeOfAKind)
        {
            if (wheelIndex == 0)
            {
                result += 1;
            }

            if (wheelIndex == 1)
            {
                result += 1;
            }

            if (wheelIndex == 2)
            {
                result += 1;
            }

            if (wheelIndex == 3)
            {
                result += 2;
            }
        }
        else if (debugMe == UISlotWheelControl.Result.TwoPair)
        {
            if (wheelIndex == 0)
            {
                result += 1;
            }

            if (wheelIndex == 1)
            {
                result += 1;
            }

            if (wheelIndex == 2)
            {
                result += 2;
            }

            if (wheelIndex == 3)
            {
                result += 2;
            }
        }

        return result;
    }
}
