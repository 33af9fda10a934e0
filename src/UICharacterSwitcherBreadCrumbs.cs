/*
 * Shows a row of up to four chapter indicators, choosing at Start how many are visible from the
 * demo flag and saved chapter progress, and shifting the row's x position to match. SetIndex moves
 * a shared marker onto one indicator and replays a scale-up from zero. Awake captures the marker's
 * scale before any SetIndex call, because the animation returns to it.
 */
using System.Collections;
using UnityEngine;

public class UICharacterSwitcherBreadCrumbs : MonoBehaviour
{
    public Transform currentIndicator;
    public Transform[] indicators;

    public bool autoAdjustForChapter = true;
    public float PosXFor2Crumbs = 0.95f;
    public float PosXFor3Crumbs = 0.76f;
    public float PosXFor4Crumbs = 0.58f;
    /// <summary>
    /// The marker scale captured in Awake; every scale animation ends here.
    /// </summary>
    Vector3 defaultScale;
    private void Awake()
    {
        defaultScale = currentIndicator.localScale;
    }

    private void Start()
    {
        // When this is off, indicator visibility and position are left as they are set in the
        // scene.
        if (autoAdjustForChapter)
        {
            // Demo builds show all four crumbs regardless of save data.
            if (SessionSettings.instance.demoBuild)
            {
                indicators[0].gameObject.SetActive(true);
                indicators[1].gameObject.SetActive(true);
                indicators[2].gameObject.SetActive(true);
                indicators[3].gameObject.SetActive(true);
                RectTransform rt = transform as RectTransform;
                rt.localPosition = new Vector3(PosXFor4Crumbs, rt.localPosition.y, rt.localPosition.z);
                return;
            }
        
            // Two crumbs are shown until chapter 1's story is completed and chapter 2 is
            // available. Three are shown until the same holds for chapter 2 and chapter 3.
            // Otherwise all four are shown.
            if (
                SaveControl.instance.GetChapterCompletedStory(Chapter.Chapter1) == false ||
                SaveControl.instance.GetChapterAvailable(Chapter.Chapter2) == false
            )
            {
                indicators[0].gameObject.SetActive(true);
                indicators[1].gameObject.SetActive(true);
                indicators[2].gameObject.SetActive(false);
                indicators[3].gameObject.SetActive(false);
                RectTransform rt = transform as RectTransform;
                rt.localPosition = new Vector3(PosXFor2Crumbs, rt.localPosition.y, rt.localPosition.z);
            }
            else if (
                SaveControl.instance.GetChapterCompletedStory(Chapter.Chapter2) == false ||
                SaveControl.instance.GetChapterAvailable(Chapter.Chapter3) == false
            )
            {
                indicators[0].gameObject.SetActive(true);
                indicators[1].gameObject.SetActive(true);
                indicators[2].gameObject.SetActive(true);
                indicators[3].gameObject.SetActive(false);
                RectTransform rt = transform as RectTransform;
                rt.localPosition = new Vector3(PosXFor3Crumbs, rt.localPosition.y, rt.localPosition.z);
            }
            else
            {
                indicators[0].gameObject.SetActive(true);
                indicators[1].gameObject.SetActive(true);
                indicators[2].gameObject.SetActive(true);
                indicators[3].gameObject.SetActive(true);
                RectTransform rt = transform as RectTransform;
                rt.localPosition = new Vector3(PosXFor4Crumbs, rt.localPosition.y, rt.localPosition.z);
            }
        }
    }

    public void SetIndex(int index)
    {
        // Out-of-range indexes are clamped: 7 with four indicators lands on 3, and -1 lands on 0.
        index = Mathf.Clamp(index, 0, indicators.Length - 1);
        currentIndicator.position = indicators[index].position;
        // Stopping first restarts the pop from zero if SetIndex is called again mid-animation, so
        // two coroutines never compete over the scale.
        StopAllCoroutines();
        StartCoroutine(ScaleIndicator());
    }

    IEnumerator ScaleIndicator()
    {
        float lerp = 0f;
        float speed = 1.25f;

        // Because the start is zero, the marker grows from nothing on every call.
        Vector3 startScale = Vector3.zero;

        while (lerp < 1f)
        {
            // At speed 1.25 the lerp reaches 1 after about 0.8 seconds of scaled time. Clamp01
            // makes the last step land exactly on 1, so the loop ends.
            lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
            float inputLerp = EaseHelper.GetTweenValue(0f, 1f, lerp, EaseHelper.EaseType.easeOutElastic);
            currentIndicator.localScale = Vector3.Lerp(startScale, defaultScale, inputLerp);
            yield return null;
        }
    }
}
