using System.Collections;
using UnityEngine;
using static I2.Loc.ScriptLocalization;

/// <summary>
/// Touch power: after the selection it curses the target for curseRounds rounds instead of dealing
/// damage directly.
/// </summary>
public class SpecialPowerDeathTouch : SpecialPowerSelectUnit
{
    public int curseRounds = 5;

    public override string GetPowerName()
    {
        return Power_Name.DeathTouch;
    }

    public override string GetDurationString()
    {
        return FormatDurationString(this.curseRounds);
    }

    public override string GetDescription()
    {
        return Power_Desc.DeathTouch;
    }

    public override string GetDamageString()
    {
        // This text is fixed rather than localized, unlike the other strings here.
        return "Kills Target";
    }
    
    /// <summary>
    /// Handles delayed output of the actions following character selection with _slightly_ nicer visuals.
    /// </summary>
    /// <returns>DeathTouch's slight delay before doing the first part of its action</returns>
    protected override IEnumerator PowerAction()
    {
        yield return new WaitForSeconds(0.25f);

        this.characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);

        yield return new WaitForSeconds(0.5f);

        // Curse is applied after the effect shows so the visuals come first; the 2 second wait
        // gives the result time to play out.
        this.targetCharacter.persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Cursed, this.curseRounds, true);

        yield return new WaitForSeconds(2f);
    }
}
