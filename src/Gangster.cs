/*
 * A root-motion enemy with its own rotation speed limits and swappable headgear. Init activates
 * one randomly chosen headGear entry and deactivates the others; SetHeadType does the same for a
 * given index. Its parameterless DeSpawnRoutine places a shared beam effect, waits, shrinks the
 * model, and disables the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class Gangster : EnemyRootMotion 
{
        public GameObject[] headGear;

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

	public override void Init (CharacterStateControl controlRef)
	{
		base.Init (controlRef);

                if(headGear.Length > 0)
                {
                        // The integer Random.Range excludes its upper bound, so the index runs
                        // from 0 to Length-1.
                        int currentHeadGear = Random.Range(0, headGear.Length);

                        for (int i = 0; i < headGear.Length; i++)
                        {
                                headGear[i].SetActive(i == currentHeadGear);
                        }
                }
	}

        public void SetHeadType(int headType)
        {
                // An index outside the array deactivates every item.
                for (int i = 0; i < headGear.Length; i++)
                {
                        headGear[i].SetActive(i == headType);
                }
        }


        /// <summary>
        /// Takes no callback, so it is a separate overload from the base DeSpawnRoutine(Action) and
        /// invokes no callback.
        /// </summary>
        public IEnumerator DeSpawnRoutine()
        {
                Vector3 desiredScale = Vector3.one * 0.001f;

                scaleNode.localScale = scaleNodeDefaultScale;
                SetDamageFX(false);

                TriggerStandard beamDownFX = EnvironmentControl.instance.GetBeamDownFX();
                beamDownFX.transform.position = transform.position;
                beamDownFX.Activate();

                yield return new WaitForSeconds(0.6f);

                float lerp = 0f;
                // At speed 4 the lerp value reaches 1 in 0.25 s. With lerp*2 the model reaches its
                // minimum size at 0.125 s.
                float speed = 4f;
                while (lerp < 1)
                {
                        lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
                        scaleNode.localScale = Vector3.Lerp(scaleNodeDefaultScale, desiredScale, Mathf.Clamp01(lerp * 2f));

                        yield return null;
                }

                gameObject.SetActive(false);
        }

}
