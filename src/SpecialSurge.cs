/*
 * Surge power: pays its cost and collects every PlayerStateControl in the turn list. With at least
 * one, it runs a staged sequence: activation sound, world tint and the justice symbol. Then each
 * collected unit gets a pooled FX, loses its negative effects, gains Strengthened, Focus and
 * Regen, and has all powers recharged. Afterward it restores vision, the game UI and the world
 * colour. All of this sits inside one branch, so with no player units only the cost is paid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;


public class SpecialSurge : SpecialPower
{
    /// <summary>
    /// Colour the world fades to by multiplying lightmapped geometry. worldTintTime and
    /// worldTintResetTime set the fade-in and fade-out lengths.
    /// </summary>
    public Color worldTintColor;
    /// <summary>
    /// Seconds the justice symbol stays before the surge applies.
    /// </summary>
    public float delayAfterJusticeSymbol = 2;

    public TriggerPool surgeFXPool;

    public float worldTintTime = 0.5f;

    public float worldTintResetTime = 0.5f;

    public override string GetPowerName()
    {
        return global::I2.Loc.ScriptLocalization.Power_Name.Surge;
    }

    public override string GetDescription()
    {
        return global::I2.Loc.ScriptLocalization.Power_Desc.Surge;
    }

    public override string GetRangeString()
    {
        return global::I2.Loc.ScriptLocalization.Power.UnlimitedRange;
    }

    public override IEnumerator CharacterPowerActivated()
    {
        PayCost();



        List<PlayerStateControl> friendlyCharacters = new List<PlayerStateControl>();




        for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
        {


            // Only units of type PlayerStateControl are buffed; the is check skips every other
            // state control.
            if (MasterControl.instance.characterTurnList[i] is PlayerStateControl)
            {
                friendlyCharacters.Add(MasterControl.instance.characterTurnList[i] as PlayerStateControl);
            }
        }




        if (friendlyCharacters.Count > 0)
        {

            MasterAudio.PlaySoundAndForget("Justice Power Activation");

            yield return new WaitForSeconds(0.4f);

            // The user's vision is switched off for the sequence and restored by
            // ResetCharacterVision at the end.
            characterStateController.characterVision.Deactivate(0.1f);
            FlashFXControl.instance.FadeToColor(worldTintColor, worldTintTime, FlashFXControl.ColorBehaviour.Multiply, FlashFXControl.RenderBehaviour.LightmappedGeo);

            yield return new WaitForSeconds(0.4f);

            UIMaster.instance.ShowJusticeSymbol();



            yield return new WaitForSeconds(delayAfterJusticeSymbol);

            characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);


            // The game UI is hidden during the sequence, then brought back with Activate and
            // ActivatePlayerCharacterUI.
            UITransitionGame.instance.Deactivate();


            MasterAudio.PlaySoundAndForget("JusticeSurge");

            for (int i = 0; i < friendlyCharacters.Count; i++)
            {
                TriggerStandard triggerRef = surgeFXPool.GetTrigger();

                triggerRef.transform.position = friendlyCharacters[i].characterModelRef.transform.position;
                triggerRef.Activate();

                // Negative effects are removed before the buffs are added.
                friendlyCharacters[i].persistentStateControl.RemoveNegativeEffects();
                friendlyCharacters[i].persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Strengthened, true);
                friendlyCharacters[i].persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Focus, true);
                friendlyCharacters[i].persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Regen, true);

                // The user is recharged too when it is itself a PlayerStateControl in the turn
                // list.
                friendlyCharacters[i].specialPowerControl.ChargeAllPowers();


            }

            yield return new WaitForSeconds(5);


            characterStateController.ResetCharacterVision();


            UITransitionGame.instance.Activate();
            UITransitionGame.instance.ActivatePlayerCharacterUI(characterStateController);


            FlashFXControl.instance.ResetColor(worldTintResetTime);


        }

    }
}
