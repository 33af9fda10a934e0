using UnityEngine;
using System.Collections;

/// <summary>
/// Moves a hologram projector along shuffled routes: from a start point to an on-screen point, a
/// pause with turns and wifi effects, then away to an off-screen point. HologramBehaviour runs this
/// loop for as long as the object is active, showing the visual object only during a visit and
/// waiting 1 to 20 seconds between visits. RotateMe does the turns, and the context-menu methods
/// and gizmos help with placing points in the editor.
/// </summary>
public class HologramProjector : MonoBehaviour 
{
    /// <summary>
    /// Each entry needs all three transforms, because the movement and the gizmos read every one of
    /// them.
    /// </summary>
    [System.Serializable]
    public struct HologramPosition
    {
        public Transform startPosition;
        public Transform onScreenPosition;
        public Transform offscreenposition;
    }

    /// <summary>
    /// Shown only while the projector is on a visit.
    /// </summary>
    public GameObject deactivateThisWhileInactive;
    public HologramPosition[] positions;
    public bool doMovementRotation = true;
    public float movementSpeed = 1f;
    private int positionsIndex = 0;

    public TriggerStandard wifiFX;

    public Animator animator;

    [SerializeField]
    private int debugPosition = 0;

    void Start()
    {
        Utilities.ShuffleList(positions);
        deactivateThisWhileInactive.SetActive(false);

        StartCoroutine(HologramBehaviour());
    }

    /// <summary>
    /// Editor helper that moves to the next entry's on-screen point, wrapping to 0 after the last
    /// entry.
    /// </summary>
    [ContextMenu("Go To NextPosition")]
    private void DebugPreviewNextPosition()
    {
        debugPosition++;

        if(debugPosition >= positions.Length)
        {
            debugPosition = 0;
        }

        if (positions[debugPosition].onScreenPosition != null)
        {
            transform.position = positions[debugPosition].onScreenPosition.position;
        }
    }

    [ContextMenu("Update Position")]
    private void DebugUpdateCurrentPosition()
    {
        

        // Unlike the next-position helper, this one checks the index so an array shortened in the
        // inspector does not throw.
        if (debugPosition < positions.Length)
        {
            if (positions[debugPosition].onScreenPosition != null)
            {
                transform.position = positions[debugPosition].onScreenPosition.position;
            }
        }
    }

    private void OnDrawGizmos()
    {

        if(positions != null && positions.Length > 0)
        {
            for (int i = 0; i < positions.Length; i++)
            {
                var pos = positions[i];

                // Green marks the start point, white the on-screen point and blue the exit point,
                // and red lines join them in travel order.
                Gizmos.color = Color.green;
                Gizmos.DrawCube(pos.startPosition.position, Vector3.one * 0.1f);

                Gizmos.color = Color.white;
                Gizmos.DrawCube(pos.onScreenPosition.position, Vector3.one * 0.1f);

                Gizmos.color = Color.blue;
                Gizmos.DrawCube(pos.offscreenposition.position, Vector3.one * 0.1f);

                Gizmos.color = Color.red;
                Gizmos.DrawLine(pos.startPosition.position, pos.onScreenPosition.position);
                Gizmos.DrawLine(pos.onScreenPosition.position, pos.offscreenposition.position);
            }
        }
        
    }

    IEnumerator HologramBehaviour()
    {
        yield return new WaitForSeconds(1f);

        // Visits hold off while the game-begins token transition is still active.
        if (UITransitionGameBeginsTokens.instance)
        {
            while(UITransitionGameBeginsTokens.instance.isActivated)
            {
                yield return null;
            }
        }

        while (gameObject.activeInHierarchy)
        {
            // After every entry has been used once, the order is passed to Utilities.ShuffleList
            // again and the index restarts.
            if (positionsIndex >= positions.Length)
            {
                Utilities.ShuffleList<HologramPosition>(positions);
                positionsIndex = 0;
            }

            var hologramPosition = positions[positionsIndex];
            positionsIndex++;

            deactivateThisWhileInactive.SetActive(true);

            // Movement starts at the start point, so the projector jumps there on the first frame
            // of the visit.
            var currentPosition = hologramPosition.startPosition.position;

            // This vector points from the on-screen point back toward the start, and the projector
            // turns to face that way as it moves.
            var hologramDirection = currentPosition - hologramPosition.onScreenPosition.position;
            var lookDirection = Quaternion.LookRotation(hologramDirection, Vector3.up);

            if (doMovementRotation)
            {
                animator.CrossFade("HologramProjectorMove", 0.1f);
            }

            // MoveTowards returns the target exactly once it is within one step, so this loop
            // always ends.
            while (currentPosition != hologramPosition.onScreenPosition.position)
            {
                currentPosition = Vector3.MoveTowards(currentPosition, hologramPosition.onScreenPosition.position, movementSpeed * Time.deltaTime);

                if (doMovementRotation)
                {
                    transform.localRotation = Quaternion.Lerp(transform.localRotation, lookDirection, Time.deltaTime * 5f);
                }

                transform.position = currentPosition;

                yield return null;
            }

            if (doMovementRotation)
            {
                animator.CrossFade("HologramProjectorMoveToIdle", 0.1f);
            }

            // One WaitForSeconds object is reused for all of the 1-second pauses below.
            var pauseTime = new WaitForSeconds(1f);

            yield return pauseTime;

            yield return StartCoroutine(RotateMe());

            yield return pauseTime;

            if (wifiFX)
            {
                wifiFX.Activate();
            }

            yield return pauseTime;

            yield return StartCoroutine(RotateMe());

            yield return pauseTime;

            yield return StartCoroutine(RotateMe());

            yield return pauseTime;

            if (wifiFX)
            {
                wifiFX.Activate();
            }
            

            // The exit facing is worked out the same way, from the exit point back toward the
            // on-screen point.
            hologramDirection = currentPosition - hologramPosition.offscreenposition.position;
            lookDirection = Quaternion.LookRotation(hologramDirection, Vector3.up);

            if (doMovementRotation)
            {
                animator.CrossFade("HologramProjectorMove", 0.1f);
            }

            while (currentPosition != hologramPosition.offscreenposition.position)
            {
                currentPosition = Vector3.MoveTowards(currentPosition, hologramPosition.offscreenposition.position, movementSpeed * Time.deltaTime);

                if (doMovementRotation)
                {
                    transform.localRotation = Quaternion.Lerp(transform.localRotation, lookDirection, Time.deltaTime * 5f);
                }

                transform.position = currentPosition;

                yield return null;
            }

            deactivateThisWhileInactive.SetActive(false);

            // A random gap of 1 to 20 seconds comes before the next visit.
            yield return new WaitForSeconds(Random.Range(1f, 20f));
        }
    }

    /// <summary>
    /// Turns the projector 90 degrees about its local Y axis at 200 degrees per second, which takes
    /// about 0.45 seconds.
    /// </summary>
    IEnumerator RotateMe()
    {
        Vector3 currentEuler = transform.localRotation.eulerAngles;
        Vector3 targetEuler = currentEuler;
        targetEuler.y += 90f;

        while (currentEuler != targetEuler)
        {
            currentEuler = Vector3.MoveTowards(currentEuler, targetEuler, Time.deltaTime * 200f);

            transform.localRotation = Quaternion.Euler(currentEuler);

            yield return null;
        }
    }
}
