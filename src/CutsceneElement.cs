/*
 * Stores and plays per-configuration poses for one cutscene element: transform, mask rect, content
 * offset, alpha, and text box and animation flags, kept as ElementData entries keyed by
 * configuration index. In the editor, CutsceneGroup drives previews, which blend to a chosen
 * index's data, and recording: UpdateFromEditor writes any manual change into the current index,
 * detected against the snapshot in elementDeltaData. At runtime the controller calls Init once,
 * then Activate for each configuration, which tweens from the current state to the stored one.
 * Copy and paste move one entry's values between indices through copiedData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
[ExecuteInEditMode]
public class CutsceneElement : MonoBehaviour
{
    public RectTransform elementMaskRect;
    public GameObject textRoot;
    public RectTransform elementContentRect;

    private Animator animator;

    public CanvasGroup canvasGroup;
    /// <summary>
    /// Reports 1 when there is no CanvasGroup, so alpha snapshots and comparisons still work
    /// without one.
    /// </summary>
    public float canvasAlpha
    {
        get
        {
            if(canvasGroup != null)
            {
                return canvasGroup.alpha;
            }
            else
            {
                return 1.0f;
            }
        }
    }

    private Image[] images;

    /// <summary>
    /// Paste and GetElementDataForIndex re-sort this list by index after adding to it; OnEnable
    /// ensures an entry for index 0.
    /// </summary>
    [SerializeField]
    public List<ElementData> elementData;
    /// <summary>
    /// Snapshot of the state last displayed or recorded. UpdateFromEditor compares against it to
    /// detect manual edits, and previews blend from it.
    /// </summary>
    private ElementData elementDeltaData;
    /// <summary>
    /// When an entry at or below the previewed index exists, this is that list entry itself, not a
    /// copy.
    /// </summary>
    private ElementData elementPreviewData;
    private bool isPreviewingData;
    /// <summary>
    /// Blend factor from 0 to 1; reaching exactly 1 ends the preview.
    /// </summary>
    private float previewLerp;
    public bool isActive { get; private set; }

    CutsceneController cutsceneController;

    /// <summary>
    /// Clipboard for copy and paste; index -1 marks it as belonging to no configuration.
    /// </summary>
    ElementData copiedData;

    public void CopyIndexData(int currentIndex)
    {
        bool foundData = false;
        for(int i=0; i<elementData.Count; i++)
        {
            if (elementData[i].index == currentIndex)
            {
                //Copy this instead of reference
                copiedData = new ElementData(elementData[i], -1);
                foundData = true;
                break;
            }
        }

        // With no entry for the index, the element's current on-screen state is copied instead.
        if(foundData == false)
        {
            copiedData = new ElementData(this, -1);
        }
    }

    public void ClearCopiedData()
    {
        copiedData = null;
    }

    public void PasteCopiedData(int currentIndex)
    {
        if(copiedData != null)
        {
            bool foundData = false;
            for(int i=0; i<elementData.Count; i++)
            {
                if(elementData[i].index == currentIndex)
                {
                    // CopyData keeps the target's own index, so only the values are overwritten.
                    elementData[i].CopyData(copiedData);
                    foundData = true;
                    break;
                }
            }


            if (foundData == false)
            {
                ElementData newData = new ElementData(copiedData, currentIndex);
                elementData.Add(newData);
                // Keeps entries ordered by index, which PreviewDisplayDataForIndex relies on when
                // searching.
                elementData.Sort(SortDataByIndex);
            }
        }

        // Runs even with nothing copied; animate false sets the blend to 1 so the result shows at
        // once.
        PreviewDisplayDataForIndex(currentIndex, false);
    }

    /// <summary>
    /// Ascending order by index, for List.Sort.
    /// </summary>
    int SortDataByIndex(ElementData a, ElementData b)
    {
        if(a.index < b.index)
        {
            return -1;
        }
        else if(a.index == b.index)
        {
            return 0;
        }
        else return 1;
    }

    public void OnEnable()
    {
        // Takes a fresh snapshot so that enabling the object isn't recorded as an edit, and
        // cancels any preview in progress.
        ResetDeltaData();
        isPreviewingData = false;

        if(elementData.Count == 0)
        {
            //No data. Add a standard data.
            elementData.Add(new ElementData(this, 0));
        }
        else
        {
            bool hasIndexZero = false;
            for(int i=0; i<elementData.Count; i++)
            {
                if(elementData[i].index == 0)
                {
                    hasIndexZero = true;
                }
            }

            if(hasIndexZero == false)
            {
                // Appended without sorting, so it is not necessarily the first list entry.
                elementData.Add(new ElementData(this, 0));
            }
        }

        SetSceneDirty();
    }

    //Place the element at the first index
    public void Init(CutsceneController cutsceneController)
    {
        animator = GetComponent<Animator>();
        this.cutsceneController = cutsceneController;

        // images is filled only here, so SetGraphicsEnabled must not be called before Init.
        images = GetComponentsInChildren<Image>();

        // Uses the first list entry as the starting pose; each later configuration is reached
        // through Activate.
        transform.localPosition = elementData[0].position;
        transform.rotation = elementData[0].rotation;
        transform.localScale = elementData[0].scale;

        elementMaskRect.localPosition = elementData[0].maskPosition;
        elementMaskRect.sizeDelta = elementData[0].maskDeltaSize;

        elementContentRect.localPosition = elementData[0].contentPosition;

        // The mask object's active state is the inverse of contentDisabled throughout this class.
        elementMaskRect.gameObject.SetActive(!elementData[0].contentDisabled);

        SetGraphicsEnabled(false);
    }

    public void SetGraphicsEnabled(bool on)
    {
        for(int i=0; i< images.Length; i++)
        {
            images[i].enabled = on;
        }
    }

    public void UpdateFromEditor(int configIndex)
    {
        if(isPreviewingData)
        {
            float lerpSpeed = 2.0f;
            // Each call advances the blend by fixedDeltaTime times 2; with a fixedDeltaTime of
            // 0.02, 25 calls complete it.
            previewLerp = Mathf.Clamp01(previewLerp + Time.fixedDeltaTime * lerpSpeed);

            transform.localPosition = Vector3.Lerp(elementDeltaData.position, elementPreviewData.position, previewLerp);
            transform.rotation = Quaternion.Lerp(elementDeltaData.rotation, elementPreviewData.rotation, previewLerp);
            transform.localScale = Vector3.Lerp(elementDeltaData.scale, elementPreviewData.scale, previewLerp);

            elementMaskRect.localPosition = Vector3.Lerp(elementDeltaData.maskPosition, elementPreviewData.maskPosition, previewLerp);
            elementMaskRect.sizeDelta = Vector2.Lerp(elementDeltaData.maskDeltaSize, elementPreviewData.maskDeltaSize, previewLerp);
            elementContentRect.localPosition = Vector3.Lerp(elementDeltaData.contentPosition, elementPreviewData.contentPosition, previewLerp);

            elementMaskRect.gameObject.SetActive(!elementPreviewData.contentDisabled);

            if(canvasGroup)
            {
                canvasGroup.alpha = Mathf.Lerp(elementDeltaData.alphaValue, elementPreviewData.alphaValue, previewLerp);
            }

            // Clamp01 makes the final value exactly 1. Taking a new snapshot then keeps the
            // previewed pose from being recorded as an edit.
            if(previewLerp == 1.0f)
            {
                isPreviewingData = false;
                ResetDeltaData();
            }
        }
        else
        {
            //Record any changes since the last displayed data
            if (elementDeltaData.IsDifferentToSource(this))
            {
                RecordStateAndSetDirty("Element Changed");

                // Creates and sorts in an entry for the current configuration if it has none yet.
                ElementData changedData = GetElementDataForIndex(configIndex);
                changedData.position = transform.localPosition;
                changedData.rotation = transform.rotation;
                changedData.scale = transform.localScale;

                changedData.maskPosition = elementMaskRect.localPosition;
                changedData.maskDeltaSize = elementMaskRect.sizeDelta;
                changedData.contentPosition = elementContentRect.localPosition;

                if(canvasGroup)
                {
                    changedData.alphaValue = canvasGroup.alpha;
                }

                changedData.contentDisabled = !elementMaskRect.gameObject.activeSelf;
            }

            // A new snapshot is taken on every call, so each change is recorded once.
            ResetDeltaData();
        }
    }

    private void ResetDeltaData()
    {
        // The first call creates the snapshot; later calls overwrite it in place.
        if(elementDeltaData == null)
        {
            elementDeltaData = new ElementData(this, -1);
        }
        else
        {
            elementDeltaData.SetData(this);
        }
    }

    public ElementData GetElementDataForIndex(int index)
    {
        if(elementData == null)
        {
            elementData = new List<ElementData>();
        }

        for(int i=0; i<elementData.Count; i++)
        {
            if(elementData[i].index == index)
            {
                return elementData[i];
            }
        }

        RecordStateAndSetDirty("New Element Added");
        // A missing index is filled with the element's current state.
        ElementData newData = new ElementData(this, index);
        newData.index = index;
        elementData.Add(newData);
        elementData.Sort(SortDataByIndex);

        return newData;
    }

    public void PreviewDisplayDataForIndex(int index, bool animate = true)
    {
        ElementData seekData = new ElementData(this, -1);
        for(int i=0; i<elementData.Count; i++)
        {
            // Because the list is sorted, this keeps the last entry at or below the requested
            // index: with entries 0, 2 and 5, asking for 4 shows entry 2. If none qualifies, the
            // current state is kept.
            if(elementData[i].index <= index)
            {
                seekData = elementData[i];
                if(elementData[i].index == index)
                {
                    break;
                }
            }
        }

        if(seekData == null)
        {
            seekData = new ElementData(this, -1);
        }
        else
        {
            elementPreviewData = seekData;
        }

        isPreviewingData = true;
        if(animate)
        {
            previewLerp = 0.0f;
        }
        else
        {
            previewLerp = 1.0f;
        }

        // The text box switches at once rather than blending.
        SetTextBoxActive(seekData.activateTextBox);

        // The snapshot taken here is the start point of the preview blend.
        ResetDeltaData();
    }

    public void DeleteDataForIndex(int index)
    {
        RecordStateAndSetDirty("Deleted Data");

        // Walks backwards so that RemoveAt doesn't shift entries not yet visited. Higher entries
        // move down by one, so 0, 1, 2, 3 with 2 deleted becomes 0, 1, 2. The loop stops before
        // list position 0, leaving that entry untouched.
        for(int i=elementData.Count-1; i>0; i--)
        {
            if(elementData[i].index == index)
            {
                elementData.RemoveAt(i);
            }
            else if(elementData[i].index > index)
            {
                elementData[i].index--;
            }
        }
    }

    public void DeleteAllData()
    {
        RecordStateAndSetDirty("Deleted All Data");
        if (elementData.Count > 1)
        {
            // Keeps only the first entry, the starting pose used by Init.
            elementData.RemoveRange(1, elementData.Count - 1);
        }
    }

    public void DataInsertedAtIndex(int index)
    {
        RecordStateAndSetDirty("Data inserted");

        // Frees index+1 for the new configuration: indices 0, 1, 2 with an insert at 1 become 0,
        // 1, 3.
        for(int i=0; i<elementData.Count; i++)
        {
            if(elementData[i].index > index)
            {
                elementData[i].index++;
            }
        }
    }

    public void Activate(int targetIndex, CutsceneGroup.ConfigSettings configSettings)
    {
        ElementData targetData = null;
        // There is no break, so with duplicate indices the last match wins.
        for(int i=0; i<elementData.Count; i++)
        {
            if(elementData[i].index == targetIndex)
            {
                targetData = elementData[i];
            }
        }

        // Without data for this index the element stays as it is and never sets isActive, so the
        // controller doesn't wait for it.
        if(targetData != null)
        {
            // Stops a previous transition so two tweens don't fight over the transform.
            if(activateRoutine != null)
            {
                StopCoroutine(activateRoutine);
            }
            activateRoutine = StartCoroutine(ActivateRoutine(targetIndex, targetData, configSettings));
        }
    }

    private Coroutine activateRoutine;

    IEnumerator ActivateRoutine(int targetIndex, ElementData targetData, CutsceneGroup.ConfigSettings configSettings)
    {
        isActive = true;

        // Speed in blend units per second: 0.75 seconds with a multiplier of 2 gives 1 / (0.75 /
        // 2), about 2.67, so the tween finishes in 0.375 seconds.
        float speed = 1.0f / (cutsceneController.transitionTimeSeconds / configSettings.timeMultiplier);
        float lerp = 0.0f;

        // The tween starts from wherever the element currently is, not from the previous
        // configuration's stored data.
        ElementData fromData = new ElementData(this, -1);

        // Text is hidden at the start when the target doesn't want it, but is shown only after the
        // tween ends.
        if(targetData.activateTextBox == false && textRoot)
        {
            textRoot.gameObject.SetActive(false);
        }
        if(targetData.activateAnimation && animator)
        {
            // Restarts the Animator state named ElementAnimation from its beginning on layer 0.
            animator.Play("ElementAnimation", 0, 0);
        }

        elementMaskRect.gameObject.SetActive(!targetData.contentDisabled);

        // Stops early if the controller has moved to another configuration, leaving the pose
        // partway.
        while (lerp < 1.0f && targetIndex == cutsceneController.elementIndex)
        {
            lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);

            transform.localPosition = Vector3.Lerp(fromData.position, targetData.position, lerp);
            transform.rotation = Quaternion.Lerp(fromData.rotation, targetData.rotation, lerp);
            transform.localScale = Vector3.Lerp(fromData.scale, targetData.scale, lerp);

            elementMaskRect.localPosition = Vector3.Lerp(fromData.maskPosition, targetData.maskPosition, lerp);
            elementMaskRect.sizeDelta = Vector2.Lerp(fromData.maskDeltaSize, targetData.maskDeltaSize, lerp);
            elementContentRect.localPosition = Vector3.Lerp(fromData.contentPosition, targetData.contentPosition, lerp);

            if(canvasGroup)
            {
                canvasGroup.alpha = Mathf.Lerp(fromData.alphaValue, targetData.alphaValue, lerp);
            }

            yield return null;
        }

        // Skipped when the controller has moved on, so a stale transition can't open the text box.
        if (targetData.activateTextBox && textRoot && targetIndex == cutsceneController.elementIndex)
        {
            textRoot.gameObject.SetActive(true);
        }
        // Lets AllCurrentElementsComplete treat this element as done.
        isActive = false;
    }

    public void EditorSetTextBoxActive(int index)
    {
        RecordStateAndSetDirty("Text Box active");

        ElementData data = GetElementDataForIndex(index);
        // Toggles the flag rather than setting it, and applies the new state at once so the editor
        // view matches.
        data.activateTextBox = !data.activateTextBox;
        SetTextBoxActive(data.activateTextBox);
    }

    public void EditorSetAnimatorAtFrame(int index)
    {
        RecordStateAndSetDirty("Animator active");

        ElementData data = GetElementDataForIndex(index);
        // Toggled here; it takes effect only when Activate plays this configuration.
        data.activateAnimation = !data.activateAnimation;
    }

    private void SetTextBoxActive(bool isActive)
    {
        if(textRoot)
        {
            textRoot.gameObject.SetActive(isActive);
        } 
    }

    public void ResetAllAlphaData()
    {
        // Sets alpha to fully opaque in every configuration's data.
        for(int i=0; i<elementData.Count; i++)
        {
            elementData[i].alphaValue = 1.0f;
        }
    }

    public void LogDuplicateConfigs()
    {
    }

    public void RemoveDuplicateConfigs()
    {
        //At index 0. Don't mess with the defaults
        if(elementData[0].index == 0)
        {
            // Runs only when the first entry has index 0. Every other entry with index 0 is
            // removed, walking backwards so removals don't skip entries.
            RecordStateAndSetDirty("Remove Duplicates");

            for(int i=elementData.Count-1; i>0; i--)
            {
                if(elementData[i].index == 0)
                {
                    elementData.RemoveAt(i);
                }
            }
        }
    }

    public void RecordStateAndSetDirty(string undoName)
    {
    }

    public void SetSceneDirty()
    {
    }

    /// <summary>
    /// One configuration's stored state for the element. Index -1 marks snapshots and clipboard
    /// copies that aren't in elementData.
    /// </summary>
    [Serializable]
    public class ElementData
    {
        public int index;
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 scale;

        public Vector3 maskPosition;
        public Vector2 maskDeltaSize;

        public bool activateTextBox;

        public Vector3 contentPosition;

        public bool activateAnimation;

        public float alphaValue;

        public bool contentDisabled;

        /// <summary>
        /// Captures the element's current state, then sets the index.
        /// </summary>
        public ElementData(CutsceneElement sourceElement, int index)
        {
            SetData(sourceElement);
            this.index = index;
        }

        public ElementData(ElementData sourceData, int index)
        {
            CopyData(sourceData);
            this.index = index;
        }

        public void SetData(CutsceneElement sourceElement)
        {
            position = sourceElement.transform.localPosition;
            rotation = sourceElement.transform.rotation;
            scale = sourceElement.transform.localScale;

            maskPosition = sourceElement.elementMaskRect.localPosition;
            maskDeltaSize = sourceElement.elementMaskRect.sizeDelta;
            contentPosition = sourceElement.elementContentRect.localPosition;

            // Without a textRoot, activateTextBox keeps its previous or default value.
            if(sourceElement.textRoot)
            {
                activateTextBox = sourceElement.textRoot.activeSelf;
            }

            alphaValue = sourceElement.canvasAlpha;

            contentDisabled = !sourceElement.elementMaskRect.gameObject.activeSelf;
        }

        /// <summary>
        /// Unity's == for vectors and quaternions allows a small tolerance, so tiny float drift
        /// isn't counted as a change. The text box and animation flags aren't compared.
        /// </summary>
        public bool IsDifferentToSource(CutsceneElement sourceElement)
        {
            if(sourceElement.transform.localPosition != position)
            {
                return true;
            }
            else if(sourceElement.transform.rotation != rotation)
            {
                return true;
            }
            else if(sourceElement.transform.localScale != scale)
            {
                return true;
            }
            else if(sourceElement.elementMaskRect.localPosition != maskPosition)
            {
                return true;
            }
            else if(sourceElement.elementMaskRect.sizeDelta != maskDeltaSize)
            {
                return true;
            }
            else if(sourceElement.elementContentRect.localPosition != contentPosition)
            {
                return true;
            }
            else if(sourceElement.canvasAlpha != alphaValue)
            {
                return true;
            }
            else if(sourceElement.elementMaskRect.gameObject.activeSelf == contentDisabled)
            {
                // Reached when activeSelf equals contentDisabled; since contentDisabled stores the
                // inverse of activeSelf, equal values mean the state differs.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Copies every value. The index changes only when setIndex is true, so entries keep their
        /// own place in the configuration order.
        /// </summary>
        public void CopyData(ElementData source, bool setIndex = false)
        {
            if (setIndex)
            {
                index = source.index;
            }

            position = source.position;
            rotation = source.rotation;
            scale = source.scale;
            
            maskPosition = source.maskPosition;
            maskDeltaSize = source.maskDeltaSize;

            activateTextBox = source.activateTextBox;

            contentPosition = source.contentPosition;

            activateAnimation = source.activateAnimation;

            alphaValue = source.alphaValue;

            contentDisabled = source.contentDisabled;
        }
    }
}
