/*
 * A sound entry played through MasterAudio, either as 2D or as 3D at or following a transform,
 * after its delay. Stop ends every playing instance of its id.
 */
using System;
using UnityEngine;
using DarkTonic.MasterAudio;

[Serializable]
public class SFX
{
    public string id;
    public bool is3D;
    public bool attachToTransform;
    public float delay;
    /// <summary>
    /// For 3D entries, trans is the position source and, with attachToTransform, the object the
    /// sound follows.
    /// </summary>
    public void Play(Transform trans = null)
    {
        if (is3D)
        {
            if (attachToTransform)
            {
                MasterAudio.PlaySound3DFollowTransformAndForget(id, trans, 1.0f, null, delay);
            }
            else
            {
                MasterAudio.PlaySound3DAtTransformAndForget(id, trans, 1.0f, null, delay);
            }
        }
        else
        {
            MasterAudio.PlaySound(id, 1.0f, null, delay);
        }
    }
    public void Stop()
    {
        MasterAudio.StopAllOfSound(id);
    }
}
