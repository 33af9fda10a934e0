/*
 * Each LateUpdate resets to one the local scale of this object and of every child found at Start;
 * children added later are not affected.
 */
using UnityEngine;

public class DebugForceUniformTransform : MonoBehaviour {

    Transform[] transforms;
    Renderer[] renders;

    void Start()
    {
        transforms = GetComponentsInChildren<Transform>();
    }

    void LateUpdate()
    {
        for(var i = 0; i < transforms.Length; ++i)
        {
            transforms[i].transform.localScale = Vector3.one;
        }
    }

}
