/*
 * A root-motion enemy with its own rotation speed limits and optional random appearance parts.
 * When randomising is on, Init independently may activate one hair item with a 75% chance, and one
 * eye item and one beard item with a 50% chance each. Nothing is deactivated first, so anything
 * already active stays on. DeSpawnRoutine places a shared beam effect, waits, shrinks the model
 * and disables it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class GangsterGhostThug : EnemyRootMotion 
{
        /// <summary>
        /// When false, Init leaves every hair, eye and beard object as it is.
        /// </summary>
        public bool randomiseAppearance = true;

        public GameObject[] hairOptions;
        public GameObject[] eyeOptions;
        public GameObject[] beardOptions;

        /// <summary>
        /// Replaces the inherited maximum and minimum rotation speeds with 7 and 5.
        /// </summary>
        protected override float ROTATION_SPEED_MAX
        {
                get 
                { 
                        return 7f; 
                }
        }
        protected override float ROTATION_SPEED_MIN 
        {
                get
                {
                        return 5f;
                }
        }

        public override void Init(CharacterStateControl controlRef)
        {
                base.Init(controlRef);

                if (randomiseAppearance)
                {
                        // Hair?
                        if ((Random.value < 0.75f) && hairOptions != null && hairOptions.Length > 0)
                        {
                                // A null or empty array skips its group before any indexing, and
                                // the int Range excludes Length.
                                int chosenIndex = Random.Range(0, hairOptions.Length);
                                hairOptions[chosenIndex].SetActive(true);
                        }

                        // Eyes
                        if ((Random.value < 0.50f) && eyeOptions != null && eyeOptions.Length > 0)
                        {
                                int chosenIndex = Random.Range(0, eyeOptions.Length);
                                eyeOptions[chosenIndex].SetActive(true);
                        }

                        // Beard
                        if ((Random.value < 0.50f) && beardOptions != null && beardOptions.Length > 0)
                        {
                                int chosenIndex = Random.Range(0, beardOptions.Length);
                                beardOptions[chosenIndex].SetActive(true);
                        }
                }
        }


        /// <summary>
        /// Takes no callback, so it is a separate overload from the base DeSpawnRoutine(Action).
        /// </summary>
        public IEnumerator DeSpawnRoutine()
        {
                Vector3 desiredScale = Vector3.one * 0.001f;

                scaleNode.localScale = scaleNodeDefaultScale;
                SetDamageFX(false);

                // The effect is fetched from EnvironmentControl and moved to this enemy before it
                // plays.
                TriggerStandard beamDownFX = EnvironmentControl.instance.GetBeamDownFX();
                beamDownFX.transform.position = transform.position;
                beamDownFX.Activate();

                // The shrink starts 0.6 s after the beam effect.
                yield return new WaitForSeconds(0.6f);

                float lerp = 0f;
                float speed = 4f;
                while (lerp < 1)
                {
                        lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
                        // lerp*2 clamped brings the scale to its minimum at 0.125 s, half of the
                        // 0.25 s loop.
                        scaleNode.localScale = Vector3.Lerp(scaleNodeDefaultScale, desiredScale, Mathf.Clamp01(lerp * 2f));

                        yield return null;
                }

                gameObject.SetActive(false);
        }

}
