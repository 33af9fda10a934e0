/*
 * Plays the named MasterAudio sound group on each collision whose relative speed is above 2, so
 * softer contacts stay silent.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class PhysicsAudio : MonoBehaviour
{
   public string audioGroupName;

   void OnCollisionEnter(Collision collision)
   {
      if(collision.relativeVelocity.magnitude > 2)
      {
         MasterAudio.PlaySoundAndForget(audioGroupName);
      }
   }
}
