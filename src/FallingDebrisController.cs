/*
 * Repeatedly drops debris pieces from their recorded start poses at random intervals and later
 * shrinks and hides them. Awake records each rigidbody's pose, hides it, shuffles the list and
 * calls Activate. UpdateItems then walks the shuffled list, reshuffling after each full pass. Each
 * dropped piece gets its own RemoveItemAfterSeconds coroutine, tracked per rigidbody so that
 * dropping the same piece again cancels the earlier removal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FallingDebrisController : MonoBehaviour
{
    public float minTime = 2f;
    public float maxTime = 10f;
    public Collider groundCollider;

    public Rigidbody[] itemRigidBodies;

    /// <summary>
    /// Holds a body and the pose it is reset to each time it drops.
    /// </summary>
    public struct ItemObject
    {
        public Rigidbody rigidBody;
        public Vector3 startPosition;
        public Quaternion startRotation;
    }

    private List<ItemObject> itemObjects;
    private int itemIndex = 0;

    private bool isActive = false;

    /// <summary>
    /// Tracks the pending removal coroutine for each rigidbody so a reused piece is not hidden by
    /// an older timer.
    /// </summary>
    private Dictionary<Rigidbody, Coroutine> removeRoutines = new Dictionary<Rigidbody, Coroutine>();

	void Awake () 
    {
        itemObjects = new List<ItemObject>();

        for (int i = 0; i < itemRigidBodies.Length; i++)
        {
            var itemObject = new ItemObject();
            itemObject.rigidBody = itemRigidBodies[i];
            // Start poses are taken in world space before the piece is hidden.
            itemObject.startPosition = itemRigidBodies[i].transform.position;
            itemObject.startRotation = itemRigidBodies[i].transform.rotation;
            itemObjects.Add(itemObject);
            itemObject.rigidBody.gameObject.SetActive(false);
        }

        itemIndex = 0;

        Utilities.ShuffleList<ItemObject>(itemObjects);

        Activate();
	}

    public void Activate()
    {
        isActive = true;
        // The ground collider is switched on and off together with dropping, so pieces only have
        // something to land on while active.
        groundCollider.enabled = true;
        StartCoroutine(UpdateItems());
    }

    public void Deactivate()
    {
        isActive = false;
        groundCollider.enabled = false;
    }
	
	private IEnumerator UpdateItems()
    {
        if (itemObjects.Count == 0)
        {
            yield break;
        }

        // The flags are checked only here, so after Deactivate one more piece can still drop once
        // the current wait ends.
        while (gameObject.activeInHierarchy && isActive)
        {
            if (itemIndex == itemObjects.Count)
            {
                itemIndex = 0;
                Utilities.ShuffleList<ItemObject>(itemObjects);
            }

            yield return new WaitForSeconds(Random.Range(minTime, maxTime));

            itemObjects[itemIndex].rigidBody.transform.position = itemObjects[itemIndex].startPosition;
            itemObjects[itemIndex].rigidBody.transform.rotation = itemObjects[itemIndex].startRotation;

            // Integer Random.Range excludes the upper bound, so each tilt is between -10 and 9
            // degrees.
            itemObjects[itemIndex].rigidBody.transform.Rotate(Random.Range(-10, 10), Random.Range(-10, 10), 0);

            itemObjects[itemIndex].rigidBody.velocity = Vector3.zero;
            itemObjects[itemIndex].rigidBody.angularVelocity = Vector3.zero;
            // The scale is restored because the removal coroutine shrinks pieces to zero.
            itemObjects[itemIndex].rigidBody.gameObject.transform.localScale = Vector3.one;
            itemObjects[itemIndex].rigidBody.gameObject.SetActive(true);
            itemObjects[itemIndex].rigidBody.WakeUp();

            var rigidBody = itemObjects[itemIndex].rigidBody;
            Coroutine running;
            if (removeRoutines.TryGetValue(rigidBody, out running) && running != null)
            {
                // Without this stop, a removal started on the previous drop could shrink and hide
                // the piece partway through this one.
                StopCoroutine(running);
            }
            removeRoutines[rigidBody] = StartCoroutine(RemoveItemAfterSeconds(rigidBody));


            itemIndex++;

            yield return null;
        }

    }

    /// <summary>
    /// Leaves the piece for 5 seconds, shrinks it to zero over 1 second, then deactivates it.
    /// </summary>
    private IEnumerator RemoveItemAfterSeconds(Rigidbody rigidBody)
    {
        yield return new WaitForSeconds(5f);


        float fadeTime = 1f;

        float lerp = 0f;
        float speed = 1f / fadeTime;

        while (lerp < 1f)
        {
            lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);

            rigidBody.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, lerp);

            yield return null;
        }

        rigidBody.gameObject.SetActive(false);
    }
}
