/*
 * Plays named sound groups through Master Audio: the activateSFX list on Activate and the
 * deactivateSFX list on Deactivate, each sound with the same volume, pitch and delay settings.
 * Both calls mark the target complete immediately without waiting for playback, so an empty list
 * still completes.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class TargetPlaySFX : Target
{
    public string[] activateSFX;
    public string[] deactivateSFX;

    public float volumeScalar = 1f;
    public float pitchScalar = 1f;
    public bool is3D;
    public bool attach3D;
    public float delay;

    public override void Activate()
    {
        for (int i = 0; i < activateSFX.Length; i++)
        {
            // 2D sounds ignore the transform; 3D sounds either play at the transform's current
            // position or, with attach3D, follow it while they play.
            if (is3D)
            {
                if (!attach3D)
                {
                    MasterAudio.PlaySound3DAtTransformAndForget(activateSFX[i], transform, volumeScalar, pitchScalar, delay);
                }
                else
                {
                    MasterAudio.PlaySound3DFollowTransformAndForget(activateSFX[i], transform, volumeScalar, pitchScalar, delay);
                }
            }
            else
            {
                MasterAudio.PlaySound(activateSFX[i], volumeScalar, pitchScalar, delay);
            }

        }

        isComplete = true;
    }

    public override void Deactivate()
    {
        for (int i = 0; i < deactivateSFX.Length; i++)
        {
            if (is3D)
            {
                if (!attach3D)
                {
                    MasterAudio.PlaySound3DAtTransformAndForget(deactivateSFX[i], transform, volumeScalar, pitchScalar, delay);
                }
                else
                {
                    MasterAudio.PlaySound3DFollowTransformAndForget(deactivateSFX[i], transform, volumeScalar, pitchScalar, delay);
                }
            }
            else
            {
                MasterAudio.PlaySound(deactivateSFX[i], volumeScalar, pitchScalar, delay);
            }
        }

        isComplete = true;
    }
}
