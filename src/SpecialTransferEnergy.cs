/*
 * Hands the caster's current attack score to another player. After an energy ball flies to the
 * target, the caster's round tile scores are reset and the same amount is added to the target's
 * attack score. IsValidTarget narrows selection to other players not immune to powers, PowerAction
 * plays the sequence, and MoveEnergyBall animates the flight and impacts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using I2.Loc;

public class SpecialTransferEnergy : SpecialPowerSelectUnit
{
    public TriggerStandard vfx;
    public TriggerStandard impactFX;
    public TriggerStandard impactFX2;

    //--------------------------------------------------------------------
    public override string GetPowerName()
    {
        return ScriptLocalization.Power_Name.TransferEnergy;
    }
    //--------------------------------------------------------------------
    public override string GetDescription()
    {
        return ScriptLocalization.Power_Desc.TransferEnergy;
    }
    //--------------------------------------------------------------------
    public override string GetDamageString()
    {
        return ScriptLocalization.Power.NotApplicable;
    }
    //--------------------------------------------------------------------
    public override string GetRangeString()
    {
        return ScriptLocalization.Power.UnlimitedRange;
    }
    //--------------------------------------------------------------------
    protected override bool IsValidTarget(CharacterStateControl characterState)
    {
        // Immune units are rejected first, and the caster itself is excluded even though it is a
        // player.
        if (characterState.immuneToPowers) return false;

        if (characterState is PlayerStateControl && characterState != characterStateController) return true;

        return false;
    }

    //--------------------------------------------------------------------
    protected override System.Collections.IEnumerator PowerAction()
    {
        yield return new WaitForSeconds(0.25f);
        characterStateController.characterModelRef.ShowSpecialPowerFX(true, false);
        yield return new WaitForSeconds(0.5f);

        characterStateController.characterModelRef.AttackInit(targetCharacter.characterModelRef);
        yield return new WaitForSeconds(0.75f);

        yield return StartCoroutine(MoveEnergyBall(targetCharacter.characterModelRef));

        // Read before ResetRoundTileScores so the target receives the score the caster held before
        // the reset; an attack score of 6 shows "+6 ATTACK".
        int attackValue = characterStateController.attackScore;

        characterStateController.ResetRoundTileScores(true, false);

        targetCharacter.ModifyAttackScore(attackValue, true);
        string infoSwipeText = "+" + attackValue.ToString() + " ATTACK";
        UIPowerInfoSwipe.instance.ActivateOnCharacter(targetCharacter.characterModelRef, infoSwipeText, false);

        yield return new WaitForSeconds(0.4f);
    }

    //--------------------------------------------------------------------
    private System.Collections.IEnumerator MoveEnergyBall(Character target)
    {
        // The flight lasts one second whatever the distance, and easeOutCirc moves fast at first
        // and slows near the target.
        float interval = 1.0f;
        float timer = 0;
        float lerp = 0;

        Vector3 origin = characterStateController.characterModelRef.weaponAttachmentPoint.position;
        Vector3 destination = target.preferredAttackTransform.position;
        vfx.transform.position = origin;
        vfx.Activate();

        while (timer < interval)
        {
            timer += Time.deltaTime;
            // The clamp keeps the last frame from passing the destination when timer overshoots
            // the interval.
            lerp = Mathf.Clamp01(timer / interval);
            lerp = EaseHelper.GetTweenValue(0, 1, lerp, EaseHelper.EaseType.easeOutCirc);
            vfx.transform.position = Vector3.Lerp(origin, destination, lerp);
            yield return new WaitForEndOfFrame();
        }

        vfx.Deactivate();

        impactFX.transform.position = destination;
        impactFX.Activate();
        yield return new WaitForSeconds(0.33f);

        // impactFX2 is optional, and the second 0.33 second wait runs whether or not it is set.
        if (impactFX2)
        {
            impactFX2.transform.position = destination;
            impactFX2.Activate();
        }

        yield return new WaitForSeconds(0.33f);

        yield return null;
    }
}
