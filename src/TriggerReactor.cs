/*
 * A two-step trigger: the first Activate runs the base activation, marks it charged and plays
 * every spark particle system. Each later Activate only activates chargeFX.
 */
using UnityEngine;

public class TriggerReactor : TriggerStandard
{

    public ParticleSystem[] sparkParticles;

    /// <summary>
    /// Public, so setting it back to Off re-arms the first branch.
    /// </summary>
    public ActiveState activeState;
    public TriggerStandard chargeFX;

    public enum ActiveState
    {
        Off,
        Charged,
    }

    public override void Activate()
    {
        if (activeState == ActiveState.Off)
        {
            base.Activate();

            activeState = ActiveState.Charged;

            for (int i = 0; i < sparkParticles.Length; i++)
            {
                sparkParticles[i].Play();
            }
        }
        else if (activeState == ActiveState.Charged)
        {
            chargeFX.Activate();
        }
    }

}
