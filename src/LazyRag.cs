/*
 * Each frame after animation, puts back the world rotation recorded in Awake, so the object keeps
 * that orientation whatever its parents do.
 */
using UnityEngine;

public class LazyRag : MonoBehaviour
{
    private Vector3 baseRotation;

	void Awake()
    {
        baseRotation = transform.rotation.eulerAngles;
	}
	
	public void LateUpdate () 
    {
        transform.rotation = Quaternion.Euler(baseRotation);
    }
}
