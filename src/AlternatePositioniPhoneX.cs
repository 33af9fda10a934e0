/*
 * Moves this UI element's RectTransform onto the world position of another RectTransform, but only
 * when SessionSettings.instance.appleiPhoneXDisplay is set or debugAlwaysUse is on. The doWhen
 * value picks the moment: in Awake, in Start, once Start's frame has rendered, or three seconds
 * after Start. Awake caches the RectTransform before any of these, so every path into DoReposition
 * finds rt set. In the editor, a yellow line and wire sphere link the element to its target.
 */
using UnityEngine;
using System.Collections;

public class AlternatePositioniPhoneX : MonoBehaviour {
    public enum DoWhen {
        AWAKE,
        START,
        START_NEXT_FRAME,
        START_DELAYED
    }

    /// <summary>
    /// Exactly one timing runs; each lifecycle method ignores the values that are not its own.
    /// </summary>
    public DoWhen doWhen;
    public RectTransform targetAlternatePos;

    [Tooltip("will provide a visual debug in the editor tingeing the position change red")]
    public bool debugAlwaysUse;

    [Tooltip("Do a quick log when position updates")]
    public bool debugLogwhenDone;

    [Tooltip("Just keep updating whenever normal - for debugging")]
    public bool debugConstantlyUpdate;

    /// <summary>
    /// Radius of the wire sphere drawn at the target in the editor view.
    /// </summary>
    public float gizmoWidth = 1;

    RectTransform rt;

    void OnDrawGizmos () {
        if (targetAlternatePos != null) {
            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(transform.position, targetAlternatePos.position);
            Gizmos.DrawWireSphere(targetAlternatePos.position, gizmoWidth);
        }
    }

    void Awake() {
        // Cached before any reposition, because DoReposition writes rt.position and the AWAKE case
        // below calls it straight away.
        rt = GetComponent<RectTransform>();

        if (doWhen == DoWhen.AWAKE) {
            DoReposition();
        }

    }

    void Start () {
        if (doWhen == DoWhen.START) {
            DoReposition ();
        } else if (doWhen == DoWhen.START_NEXT_FRAME) {
            StartCoroutine(DoRepositionNextFrame());
        } else if (doWhen == DoWhen.START_DELAYED) {
            StartCoroutine(DoRepositionDelayed());
        }

    }

    IEnumerator DoRepositionNextFrame() {
        // Resumes only once the frame in which Start ran has been rendered.
        yield return new WaitForEndOfFrame();
        DoReposition();
        yield return null;
    }
    IEnumerator DoRepositionDelayed() {
        yield return new WaitForSeconds(3f);
        DoReposition();
        yield return null;
    }

    void DoReposition () {
        if (targetAlternatePos != null) {
            if (debugAlwaysUse || SessionSettings.instance.appleiPhoneXDisplay) {
                // The world position is copied, not anchoredPosition, so the element lands on the
                // target's spot whatever its parent or anchors are.
                rt.position = targetAlternatePos.position;
            }

            if (debugLogwhenDone) {
                Debug.Log(">>> " + transform.name + " repositioned");
            }
        } else {
            Debug.LogWarning("doing alternate iphoneX position, but targetAlternatePos for " + transform.name + " has not been set!");
        }
    }


}
