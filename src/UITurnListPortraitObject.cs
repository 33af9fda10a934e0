/*
 * One portrait in the turn list; the turn-order code sets characterStateControl and places the
 * portrait, either snapping it with a new sprite or sliding it over time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UITurnListPortraitObject : MonoBehaviour
{

    public Image image;

    //i don't want the character hooked up in the prefab, because it should be driven by the master Turn order

    [HideInInspector]
    public CharacterStateControl characterStateControl;

    [SerializeField]
    TriggerStandard spawnFX;

    public void SpawnFX(float delay)
    {
        image.enabled = false;
        spawnFX.Activate(delay);
    }

    public void SetPosition(Vector3 localPosition, Sprite sprite)
    {
        // Stops a running slide so it cannot overwrite the snapped position on the next frame;
        // StopAllCoroutines stops every coroutine on this component.
        StopAllCoroutines();
        image.sprite = sprite;
        transform.localPosition = localPosition;
    }

    public void LerpToPosition(Vector3 localPosition, float timeInSeconds)
    {
        StopAllCoroutines();
        StartCoroutine(MoveToPosition(localPosition, timeInSeconds));
    }

    IEnumerator MoveToPosition(Vector3 localPosition, float timeInSeconds)
    {
        Vector3 startPosition = transform.localPosition;
        float lerp = 0;
        // With 0.5 seconds, speed is 2 and at 60 fps each frame adds about 0.033, so the target is
        // reached in about 30 frames; clamping makes the last frame land exactly on the target.
        float speed = 1 / timeInSeconds;
        while (lerp < 1)
        {
            lerp = Mathf.Clamp01(lerp + (Time.deltaTime * speed));
            transform.localPosition = Vector3.Lerp(startPosition, localPosition, lerp);
            yield return null;
        }
    }

}
