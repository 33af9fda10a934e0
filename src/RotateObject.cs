/*
 * Spins the object each frame by rotationSpeed, in degrees per second, scaled by a multiplier
 * drawn once in Awake.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour
{
    public float randomSpeedMultiplierMin = 1;
    public float randomSpeedMultiplierMax = 1;
    float speedMultiplier;

    public Vector3 rotationSpeed;
    public Vector3 randomRotationMin = Vector3.zero;
    public Vector3 randomRotationMax = Vector3.zero;

    void Awake()
    {
        speedMultiplier = Random.Range(randomSpeedMultiplierMin, randomSpeedMultiplierMax);
        // One random fraction serves all three axes, so the start offset lies on the line between
        // the min and max vectors.
        transform.Rotate(Vector3.Lerp(randomRotationMin, randomRotationMax, Random.value));
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(rotationSpeed * (Time.deltaTime * speedMultiplier));
    }
}
