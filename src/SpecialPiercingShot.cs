/*
 * Implements a ranged line shot in any of eight directions: after the caster picks a direction, a
 * projectile is fired at each hostile character along the line, with damage taken from a stat
 * scaled by the target's race. Init creates hidden arrow and effect instances, and
 * CharacterPowerActivated polls each frame until HandleGameFieldArrowClicked clears
 * waitingForArrowClick or the cancel button fires. The cost is paid only once a direction is
 * chosen. The walk along the line stops after a Barrier whose current health exceeds the unscaled
 * stat, so characters behind it are not shot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using I2.Loc;

public class SpecialPiercingShot : SpecialPower
{
    public GameObject GameFieldArrowPrefab;
    public GameObject visualFXPrefab;

    /// <summary>
    /// The stat read by GetDamage; each race scale below multiplies it, with 1 meaning the raw
    /// stat.
    /// </summary>
    public CharacterStat scaledByStat = CharacterStat.Strength;
    public float damageScaleOrganic = 1f;
    public float damageScaleCyber = 1f;
    public float damageScaleMutant = 1f;

    protected GameObject arrowGO;
    protected GameFieldArrow arrowRef;
    protected bool waitingForArrowClick;
    protected GameFieldArrow.ArrowDirection clickedArrowDirection;

    /// <summary>
    /// Trigger on the instantiated effect; its game object is hidden in Init and moved to the
    /// weapon each time ActivateParticleEffect runs.
    /// </summary>
    protected TriggerStandard visualFX;

    /// <summary>
    /// Both instances must exist before CharacterPowerActivated, ShowArrows or
    /// ActivateParticleEffect run, since those use them without creating them.
    /// </summary>
    public override void Init(CharacterStateControl characterStateController)
    {
        GameObject arrow = UnityEngine.Object.Instantiate(GameFieldArrowPrefab) as GameObject;
        arrowGO = arrow;
        arrowRef = arrow.GetComponent<GameFieldArrow>();
        waitingForArrowClick = false;
        arrowGO.SetActive(false);

        GameObject fx = UnityEngine.Object.Instantiate (visualFXPrefab) as GameObject;
        visualFX = fx.GetComponentInChildren<TriggerStandard>();
        fx.SetActive (false);

        base.Init(characterStateController);
    }

    public override string GetPowerName()
    {
        return ScriptLocalization.Power_Name.PiercingShot;
    }

    public override string GetDescription()
    {
        return ScriptLocalization.Power_Desc.PiercingShot;
    }

    public override string GetDamageString()
    {
        return ScriptLocalization.Power_Damage.ScalesWithStrength;
    }

    /// <summary>
    /// Fills the localized template with this caster's damage per race, and falls back to the
    /// generic strength text when there is no controller to read a stat from.
    /// </summary>
    public override string GetDetailedDamageString()
    {
        if (characterStateController != null)
            return ScriptLocalization.Power_Damage.AttributeOnlyDetail
                .Replace("<Cyber>", GetDamage(CharacterRace.CYBER).ToString())
                .Replace("<Organic>", GetDamage(CharacterRace.ORGANIC).ToString())
                .Replace("<Mutant>", GetDamage(CharacterRace.OUTSIDER).ToString());
        else
            return GetDamageString();
    }

    public override string GetRangeString()
    {
        return ScriptLocalization.Power_Range.OneRowColumnOrDiagonal;
    }

    public override IEnumerator CharacterPowerActivated ()
    {
        isActive = true;

        // All eight flags are set, so every direction whose neighbouring cell passes
        // IsDirectionValid gets an arrow.
        ShowArrows(true, true, true, true, true, true, true, true);
        HideUI (true);
        ShowSpecialInfo (ScriptLocalization.Power_Instruction.ChooseDirection, CreateListOfAllCharactersExceptCaster());

        // The tracker stays off during targeting and firing and is reactivated at the end on both
        // the chosen and the cancelled path.
        FieldElementTracker elementTracker = characterStateController.GetComponent<FieldElementTracker>();
        if (elementTracker)
            elementTracker.DeactivateImmediately();

        bool cancelButtonClicked = false;
        UITransitionSpecialCancel.instance.Activate(()=>{cancelButtonClicked = true;});

        waitingForArrowClick = true;
        // Removing before adding keeps a single subscription across repeated activations.
        arrowRef.ArrowClickedEvent -= HandleGameFieldArrowClicked;
        arrowRef.ArrowClickedEvent += HandleGameFieldArrowClicked;
        // Yields one frame per pass until the click handler clears waitingForArrowClick or the
        // cancel lambda sets its captured flag.
        while (waitingForArrowClick && !cancelButtonClicked)
        {
            yield return 0;
        }

        HideSpecialInfo ();
        UITransitionSpecialCancel.instance.Deactivate();

        if (!waitingForArrowClick)
        {
            // Reached only when a direction was chosen, so cancelling costs nothing.
            PayCost();

            List<FieldElement> affectedFieldElements = GameField.instance.GetFieldElementLine
                (clickedArrowDirection, characterStateController.characterFieldElement.FieldElementRow,
                    characterStateController.characterFieldElement.FieldElementCol);

            int numAffectedFieldElements = affectedFieldElements.Count;

            // With an empty line the cost is already paid, but no animation or projectiles follow.
            if (affectedFieldElements != null && numAffectedFieldElements > 0)
            {
                Character characterModel = characterStateController.characterModelRef;
                Vector3 directionVector = Character.CreateDirectionVector(characterModel.gameObject.transform.position,
                                            affectedFieldElements[0].gameObject.transform.position);

                characterModel.SetRotationFromLookDirection(directionVector, true); 
                // Turns the model along the line and starts its attack with a null target, since
                // the shot may hit several characters.
                characterModel.AttackInit(null);

                float weaponImpactDelay = characterStateController.weapon.weaponImpactDelay;
                // Projectiles and effects wait for the weapon's impact delay so they line up with
                // the attack animation.
                yield return new WaitForSeconds(weaponImpactDelay);

                ActivateParticleEffect();

                // The weapon is read as a ranged weapon because its projectile and render
                // transform supply the shots below.
                WeaponRanged rangedWeapon = characterStateController.weapon as WeaponRanged;

                bool isBlockedByShield = false;

                // The block flag is tested before each element, so the barrier that sets it is
                // still shot, and only the elements after it are skipped.
                for (int i = 0; !isBlockedByShield && i < numAffectedFieldElements; i++)
                {
                    FieldElementObject fieldElementObject = affectedFieldElements[i].GetObject() as FieldElementObject;

                    if (fieldElementObject is Character)
                    {
                        Character currChar = fieldElementObject as Character;
                        CharacterStateControl currStateControl = currChar.characterStateControl;

                        // Non-hostile characters are skipped without stopping the walk, and
                        // non-character objects in the line are ignored.
                        if (characterStateController.IsHostile(currStateControl))
                        {
                            // One projectile per hostile target, launched from the weapon's render
                            // position with damage from GetDamage for that target's race.
                            rangedWeapon.GetProjectile().Activate(rangedWeapon.weaponRender.transform.position,
                                                                characterStateController, currStateControl, GetDamage(currStateControl.characterRace), "",
                                                                0f, (int)AttackZoomType.Basic);

                            // if this character is a barrier still have health left after blocked damage
                            if (currStateControl.characterType == CharacterType.Barrier &&
                                currStateControl.currHealth > GetDamage(CharacterRace.OBSTACLE))
                            {
                                isBlockedByShield = true;
                            }
                        }
                    }
                }

                // A fixed one-second pause before the UI returns, applied only when the line held
                // at least one element.
                yield return new WaitForSeconds(1f);
            }
        }
        else
        {
            // Cancel path: the handler never ran, so this removes the subscription, resets the
            // flag and hides the arrows.
            arrowRef.ArrowClickedEvent -= HandleGameFieldArrowClicked;
            waitingForArrowClick = false;
            HideArrows();
        }

        ShowUI ();

        if (elementTracker)
            elementTracker.Activate(characterStateController);

        isActive = false;
    }

    /// <summary>
    /// Ignores clicks unless the coroutine is waiting; otherwise it stores the direction, detaches
    /// itself and hides the arrows, which ends the wait loop.
    /// </summary>
    private void HandleGameFieldArrowClicked(GameFieldArrow.ArrowDirection arrowDirection)
    {
        if (waitingForArrowClick)
        {
            clickedArrowDirection = arrowDirection;
            arrowRef.ArrowClickedEvent -= HandleGameFieldArrowClicked;
            waitingForArrowClick = false;
            HideArrows();
        }
    }

    /// <summary>
    /// Moves the effect to the weapon's render position under the caster's model with zero local
    /// rotation, so it points along the model's forward axis.
    /// </summary>
    protected void ActivateParticleEffect()
    {
        visualFX.gameObject.SetActive (true);
        // Assigning transform.parent keeps the world scale by rewriting localScale, so the
        // prefab's own local scale is saved here and restored after re-parenting, making the
        // effect scale with the model.
        Vector3 originalScale = visualFX.gameObject.transform.localScale;
        visualFX.gameObject.transform.parent = characterStateController.characterModelRef.gameObject.transform;
        visualFX.gameObject.transform.position = characterStateController.weapon.weaponRender.transform.position;
        visualFX.gameObject.transform.localEulerAngles = Vector3.zero;
        visualFX.gameObject.transform.localScale = originalScale;

        visualFX.Activate();
    }

    protected void ShowArrows(      bool up = false, bool down = false, bool left = false, bool right = false,
                                    bool upLeft = false, bool upRight = false, bool downLeft = false, bool downRight = false)
    {
        arrowGO.SetActive(true);
        arrowRef.TakeGamepadFocus();
        // Same scale handling as the effect: the local scale saved before re-parenting is put back
        // afterwards, so the arrow inherits the model's scale rather than keeping its world size.
        Vector3 arrowScale = arrowGO.transform.localScale;
        arrowGO.transform.parent = characterStateController.characterModelRef.gameObject.transform;
        arrowGO.transform.localPosition = Vector3.zero;
        arrowGO.transform.eulerAngles = Vector3.zero;

        //makes scale work out less divisive
        arrowGO.transform.localScale = arrowScale;

        arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.Up,
                            up && IsDirectionValid(GameFieldArrow.ArrowDirection.Up));
        arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.Down,
                            down && IsDirectionValid(GameFieldArrow.ArrowDirection.Down));
        arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.Left,
                            left && IsDirectionValid(GameFieldArrow.ArrowDirection.Left));
        arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.Right,
                            right && IsDirectionValid(GameFieldArrow.ArrowDirection.Right));
        arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.UpLeft,
                            upLeft && IsDirectionValid(GameFieldArrow.ArrowDirection.UpLeft));
        arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.UpRight,
                            upRight && IsDirectionValid(GameFieldArrow.ArrowDirection.UpRight));
        arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.DownLeft,
                            downLeft && IsDirectionValid(GameFieldArrow.ArrowDirection.DownLeft));
        arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.DownRight,
                            downRight && IsDirectionValid(GameFieldArrow.ArrowDirection.DownRight));

        CameraControl.instance.ActivateOverlayCamera();
    }

    /// <summary>
    /// Convenience overload that checks from the caster's current cell.
    /// </summary>
    protected bool IsDirectionValid(GameFieldArrow.ArrowDirection dir)
    {
        int row = characterStateController.characterFieldElement.FieldElementRow;
        int col = characterStateController.characterFieldElement.FieldElementCol;
        return IsDirectionValid(dir, row, col);
    }

    /// <summary>
    /// Checks only the one neighbouring cell in the given direction from the given cell: it is
    /// invalid if off the field, missing or a wall. For example, with offsets (0, 1) from the last
    /// column, castDirCol equals GameFieldCols and the direction is rejected.
    /// </summary>
    protected bool IsDirectionValid(GameFieldArrow.ArrowDirection dir, int charRow, int charCol)
    {
        GameField gameField = GameField.instance;

        int checkDirRow;
        int checkDirCol;
        GameFieldArrow.DirectionToInt(dir, out checkDirRow, out checkDirCol);

        int castDirRow = charRow + checkDirRow;
        int castDirCol = charCol + checkDirCol;

        if (castDirRow < 0 || castDirRow >= gameField.GameFieldRows)
            return false;

        if (castDirCol < 0 || castDirCol >= gameField.GameFieldCols)
            return false;

        // The field array is indexed column first, then row.
        FieldElement fieldElement = gameField.fieldElements[castDirCol, castDirRow];

        if (fieldElement == null)
            return false;

        // cancel wall intersection
        if (fieldElement.terrain == FieldElement.TerrainType.Wall)
            return false;

        return true;
    }

    protected void HideArrows()
    {
        arrowGO.SetActive(false);
        arrowRef.LoseGamepadFocus();

        CameraControl.instance.DeactivateOverlayCamera();
    }

    /// <summary>
    /// Stat times the race's scale, rounded to the nearest integer with halves going to even; with
    /// all scales at 1 and a strength of 5, every race gets 5, and a race with no branch here also
    /// gets the raw stat.
    /// </summary>
    protected int GetDamage(CharacterRace race)
    {
        float finalDamage = characterStateController.GetStat(scaledByStat);

        if (race == CharacterRace.ORGANIC)
            finalDamage *= damageScaleOrganic;
        else if (race == CharacterRace.CYBER)
            finalDamage *= damageScaleCyber;
        else if (race == CharacterRace.OUTSIDER)
            finalDamage *= damageScaleMutant;

        return Mathf.RoundToInt(finalDamage);
    }
}
