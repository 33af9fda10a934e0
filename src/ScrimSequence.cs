/*
 * Moves a row of scrims toward negative z at scrimSpeed. Any scrim that passes the first scrim's
 * starting z is sent back to one scrimSize beyond the last scrim's start, so the row loops without
 * end.
 */
using UnityEngine;

public class ScrimSequence : MonoBehaviour
{
    public Transform[] scrims;
    public float scrimSize = 15;
    public float scrimSpeed;
    Vector3 scrimDirection = new Vector3(0, 0, 1);
    Vector3 minPosition;
    Vector3 maxPosition;

    void Start()
    {
        minPosition = scrims[0].position;
        maxPosition = scrims[scrims.Length-1].position + (scrimDirection * scrimSize);
    }

    void Update()
    {
        for (int index = 0; index < scrims.Length; index++)
        {
            scrims[index].position -= scrimDirection * scrimSpeed * Time.deltaTime;

            if(scrims[index].position.z < minPosition.z)
            {
                // The wrapped scrim takes all of maxPosition, including its x and y, and any
                // overshoot past minPosition is dropped.
                scrims[index].position = maxPosition;
            }
        }
    }
}
