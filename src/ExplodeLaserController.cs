/*
 * Plays a laser kill on one character: it turns the model toward the killer, swaps its visible
 * mesh materials for a distortion material, fires the shot, burn and (usually) skeleton effects,
 * and starts a screen flash. Activate does all the setup at once and then starts AnimateMaterials.
 * That coroutine waits, drives the tint and wave strength of the swapped materials over
 * distortTime, then clears the flash occlusion and hides the character. The flash occlusion set up
 * in Activate stays in place until that coroutine finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ExplodeLaserController : MonoBehaviour
{
    public Color materialTint0;
    public Color materialTint1;
    public float waveStrengthMin;
    public float waveStrengthMax = 1f;
    public float delayBeforeDistort = 0.2f;
    public float distortTime = 0.5f;
    public float flashFXTime = 2f;
    public Gradient flashFXGradient;
    public Material explodeMaterial;
    private Shader dropShadow;

    public TriggerStandard shotFX;
    public TriggerStandard burnFX;
    public TriggerStandard skeletonFX;

    void Awake()
    {
        // Looked up once by name; in Activate, any renderer with a material using this shader is
        // hidden instead of having its materials swapped.
        dropShadow = Shader.Find("NorleTia/DropShadow");
        Debug.Log("DROP: " + dropShadow);  
    }

    public void Activate(Vector3 positionOfKiller, CharacterStateControl target)
    {
        var targetSentri = target.characterModelRef;
        var targetAnimator = targetSentri.animator;

        int hashTest = Animator.StringToHash("LaserShot");
        // Models whose animator has a "LaserShot" state on layer 0 play it from the start; other
        // models have their animator switched off, which freezes the current pose.
        if (targetAnimator.HasState(0, hashTest))
        {
            targetAnimator.Play("LaserShot", 0, 0f);
        }
        else
        {
            targetAnimator.enabled = false;
        }
        

        Renderer[] renders = targetSentri.GetComponentsInChildren<Renderer>();
        List<Material> listOfExplodeMaterials = new List<Material>();
        List<Renderer> rendersAffected = new List<Renderer>();

        Vector3 direction = positionOfKiller - targetSentri.transform.position;
        // Flattening the direction keeps the model upright, so it turns only about the vertical
        // axis toward the killer.
        direction.y = 0f;
        targetSentri.SetRotationFromLookDirection(direction, true);


        int len = renders.Length;
        for (int i = 0; i < len; i++)
        {
            // Only enabled mesh and skinned mesh renderers are changed, and renderers tagged
            // "Ignore" keep their own look.
            if (renders[i].enabled && (renders[i] is SkinnedMeshRenderer || renders[i] is MeshRenderer))
            {
                if (renders[i].CompareTag("Ignore"))
                {
                    continue;
                }

                // The list is reused for each renderer and gets one explodeMaterial per slot, so
                // the slot count is kept; a renderer with 3 materials gets 3 entries.
                listOfExplodeMaterials.Clear();
                bool hasShadow = false;
                int len2 = renders[i].materials.Length;
                for (int m = 0; m < len2; m++)
                {
                    if (renders[i].materials[m].shader == dropShadow)
                    {
                        hasShadow = true;
                        // Finding the drop-shadow shader in any slot hides that renderer's
                        // GameObject and stops the scan, so the renderer is never added to
                        // rendersAffected.
                        renders[i].gameObject.SetActive(false);
                        break;
                    }

                    listOfExplodeMaterials.Add(explodeMaterial);
                }

                if (!hasShadow)
                {
                    renders[i].materials = listOfExplodeMaterials.ToArray();
                    rendersAffected.Add(renders[i]);
                }
            }
        }

        var list = MasterControl.instance.characterTurnList;
        var thingsWeCanOccludeFor = new List<GameObject>();

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != target)
            {
                thingsWeCanOccludeFor.Add(list[i].characterModelRef.gameObject);
            }
        }


        shotFX.transform.position = targetSentri.transform.position;
        shotFX.Activate();

        burnFX.transform.position = targetSentri.transform.position;
        burnFX.transform.rotation = Quaternion.LookRotation(direction);
        burnFX.Activate();

        // The skeleton effect is skipped for CYBER and OBSTACLE races and for models flagged
        // noLaserSkeleton.
        bool doSkeleton = true;
        if (target.characterRace == CharacterRace.CYBER || target.characterRace == CharacterRace.OBSTACLE || targetSentri.noLaserSkeleton)
        {
            doSkeleton = false;
        }

        if (doSkeleton)
        {
            skeletonFX.transform.position = targetSentri.transform.position;
            skeletonFX.transform.rotation = Quaternion.LookRotation(direction);
            skeletonFX.transform.localScale = Vector3.one * targetSentri.skeletonScale;
            skeletonFX.Activate(0.2f);
        }

        // Every character in the turn list except the target is passed in, and AnimateMaterials
        // resets this when it ends.
        FlashFXControl.instance.SetupSpecialCaseOcclusion(CreateListOfAllCharactersExceptTarget(target), true);
        FlashFXControl.instance.Activate(flashFXGradient, flashFXTime, FlashFXControl.ColorBehaviour.Multiply, FlashFXControl.RenderBehaviour.LightmappedGeo);

        StartCoroutine(AnimateMaterials(rendersAffected, targetSentri));
    }

    /// <summary>
    /// Builds the model GameObject of every character in MasterControl's turn list except the given
    /// one.
    /// </summary>
    protected List<GameObject> CreateListOfAllCharactersExceptTarget(CharacterStateControl characterStateController)
    {
        List<GameObject> gameObjectsToOccludeFrom = new List<GameObject>();

        for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
        {
            if (MasterControl.instance.characterTurnList[i] != characterStateController)
            {
                gameObjectsToOccludeFrom.Add(MasterControl.instance.characterTurnList[i].characterModelRef.gameObject);
            }
        }

        return gameObjectsToOccludeFrom;
    }

    /// <summary>
    /// Runs after Activate has swapped materials; only renderers in the list it receives are
    /// animated, and the whole target object is hidden at the end.
    /// </summary>
    IEnumerator AnimateMaterials(List<Renderer> renders, Character target)
    {
        yield return new WaitForSeconds(delayBeforeDistort);

        // With distortTime 0.5 the speed is 2 per second, so at 60 frames per second lerpTime
        // rises by about 0.033 each frame and reaches 1 after about 30 frames.
        float lerpSpeed = 1f / distortTime;
        float lerpTime = 0f;

        while (lerpTime < 1f)
        {
            lerpTime = Mathf.Clamp01(lerpTime + Time.deltaTime * lerpSpeed);

            Color tint = Color.Lerp(materialTint0, materialTint1, lerpTime);
            float strength = Mathf.Lerp(waveStrengthMin, waveStrengthMax, lerpTime);


            int len = renders.Count;
            for (int i = 0; i < len; i++)
            {
                int len2 = renders[i].materials.Length;
                for (int j = 0; j < len2; j++)
                {
                    // Reading materials gives this renderer's own material copies, so the tint and
                    // wave changes do not reach other objects that use explodeMaterial.
                    renders[i].materials[j].SetColor("_TintColor", tint);
                    renders[i].materials[j].SetFloat("_WaveStrength", strength);
                }
            }

            yield return null;
        }

        FlashFXControl.instance.ResetSpecialCaseOcclusion();
        target.gameObject.SetActive(false);
    }
}
