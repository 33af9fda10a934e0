/*
 * Implements a line attack in which the caster picks one of the four straight directions, and
 * every living, non-immune enemy along that line takes stat-based damage while players in it duck.
 * Init creates hidden arrow and wave-blade instances. CharacterPowerActivated shows only the
 * arrows whose neighbouring cell passes IsDirectionValid, then polls each frame until
 * HandleGameFieldArrowClicked records a direction or the cancel button fires. The
 * waitingForArrowClick and clickedArrowDirection fields carry that choice from the event handler
 * back to the coroutine, and isActive also drives Update, which keeps the effect in front of the
 * model.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using I2.Loc;

public class SpecialPiercingGaze : SpecialPower
{
    public GameObject GameFieldArrowPrefab;
    public GameObject WaveBladeEffectPrefab;

    /// <summary>
    /// Hold the single arrow instance made in Init; ShowArrows re-parents it to the caster's model
    /// on every activation and HideArrows only deactivates it, so it is reused rather than
    /// recreated.
    /// </summary>
    protected GameObject arrowGO;
    protected GameFieldArrow arrowRef;
    /// <summary>
    /// True only while the coroutine waits for a choice; the click handler clears it, so after the
    /// wait loop false means a direction was picked and true means the cancel button ended the
    /// wait.
    /// </summary>
    protected bool waitingForArrowClick;
    /// <summary>
    /// Written only by HandleGameFieldArrowClicked and read after the wait loop to choose which
    /// line GameField returns.
    /// </summary>
    protected GameFieldArrow.ArrowDirection clickedArrowDirection;

    /// <summary>
    /// Created hidden in Init; ActivateParticleEffect attaches it to the caster when the gaze
    /// fires, and Update keeps moving it while isActive is set.
    /// </summary>
    protected GameObject waveBladeGO;
    protected TriggerStandard waveBladeTrigger;

    /// <summary>
    /// Offset along the model's forward axis that Update adds to the attack transform; with 0.18
    /// the effect sits 0.18 units in front of that point.
    /// </summary>
    public float eyeSpacing = 0.18f;
    public CharacterStat scaledByStat = CharacterStat.Agility;
    public float damageScaleOrganic = 2f;
    public float damageScaleCyber = 2f;
    /// <summary>
    /// Used for CharacterRace.OUTSIDER targets, which the detailed damage text reports under the
    /// &lt;Mutant&gt; placeholder.
    /// </summary>
    public float damageScaleMutant = 4f;
    public float damageScaleObstacle = 1f;

    /// <summary>
    /// Both instances must exist before CharacterPowerActivated, ShowArrows or
    /// ActivateParticleEffect run, since those use arrowGO, arrowRef, waveBladeGO and
    /// waveBladeTrigger without creating them.
    /// </summary>
    public override void Init(CharacterStateControl characterStateController)
    {
        GameObject arrow = UnityEngine.Object.Instantiate(GameFieldArrowPrefab) as GameObject;
        arrowGO = arrow;
        arrowRef = arrow.GetComponent<GameFieldArrow>();
        waitingForArrowClick = false;
        arrowGO.SetActive(false);

        GameObject wave = UnityEngine.Object.Instantiate(WaveBladeEffectPrefab) as GameObject;
        waveBladeGO = wave;
        waveBladeTrigger = waveBladeGO.GetComponentInChildren<TriggerStandard>();
        waveBladeGO.SetActive(false);

        base.Init(characterStateController);
    }

    public override string GetPowerName()
    {
        return ScriptLocalization.Power_Name.PiercingGaze;
    }

    public override string GetDescription()
    {
        return ScriptLocalization.Power_Desc.PiercingGaze;
    }

    public override string GetRangeString()
    {
        return ScriptLocalization.Power_Range.OneRowOrColumn;
    }

    public override string GetDamageString()
    {
        return ScriptLocalization.Power_Damage.ScalesWithAgility;
    }

    /// <summary>
    /// Fills the localized template with the damage this caster would deal to each race; without a
    /// controller there is no stat to read, so the generic agility text is returned instead.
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

    /// <summary>
    /// Reads the configured stat and multiplies it by the race's scale; for example an agility of 7
    /// gives 14 against ORGANIC or CYBER and 28 against OUTSIDER, while a race matching none of the
    /// four branches gets the raw stat.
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
        else if (race == CharacterRace.OBSTACLE)
            finalDamage *= damageScaleObstacle;

        // Mathf.RoundToInt rounds to the nearest integer and sends exact halves to the even
        // neighbour, so 2.5 becomes 2.
        return Mathf.RoundToInt(finalDamage);
    }

    public override IEnumerator CharacterPowerActivated ()
    {
        isActive = true;

        // Only the four straight flags are passed, so the diagonals stay at their false defaults;
        // each requested arrow is still hidden if IsDirectionValid rejects the neighbouring cell.
        ShowArrows(true, true, true, true);
        HideUI (true);
        ShowSpecialInfo (ScriptLocalization.Power_Instruction.ChooseDirection, CreateListOfAllCharactersExceptCaster());

        // The tracker is switched off for the whole targeting and attack sequence and turned back
        // on with the caster at the end, on both the chosen and the cancelled path.
        FieldElementTracker elementTracker = characterStateController.GetComponent<FieldElementTracker>();
        if (elementTracker)
            elementTracker.DeactivateImmediately();

        bool cancelButtonClicked = false;
        // The callback only flips the local flag captured by the lambda; the wait loop below
        // notices it on its next frame.
        UITransitionSpecialCancel.instance.Activate(()=>{cancelButtonClicked = true;});

        waitingForArrowClick = true;
        // Removing before adding keeps exactly one subscription even if the power is activated
        // again after an earlier run.
        arrowRef.ArrowClickedEvent -= HandleGameFieldArrowClicked;
        arrowRef.ArrowClickedEvent += HandleGameFieldArrowClicked;
        // Yields one frame per pass, so the game keeps running until either the handler clears
        // waitingForArrowClick or the cancel flag is set.
        while (waitingForArrowClick && !cancelButtonClicked)
        {
            yield return 0;
        }

        HideSpecialInfo ();
        UITransitionSpecialCancel.instance.Deactivate();

        // The handler has already unsubscribed and hidden the arrows on this path, so only the
        // attack itself remains.
        if (!waitingForArrowClick)
        {
            // The cost is paid only once a direction has been chosen; cancelling skips this branch
            // and costs nothing.
            PayCost();

            List<FieldElement> affectedFieldElements = GameField.instance.GetFieldElementLine
                (clickedArrowDirection, characterStateController.characterFieldElement.FieldElementRow,
                    characterStateController.characterFieldElement.FieldElementCol);

            int numAffectedFieldElements = affectedFieldElements.Count;

            // When the line is empty the cost has still been paid, but no turning, effect or
            // damage follows.
            if (affectedFieldElements != null && numAffectedFieldElements > 0)
            {
                Character casterModel = characterStateController.characterModelRef;
                Vector3 casterModelPos = casterModel.gameObject.transform.position;
                // The model is turned toward the first element of the returned line, so the gaze
                // visually points down the chosen direction.
                Vector3 directionVector = Character.CreateDirectionVector(casterModelPos,
                affectedFieldElements[0].gameObject.transform.position);

                casterModel.SetRotationFromLookDirection(directionVector, true);
                casterModel.ShowSpecialPowerFX(true, true); // no attack anim, just fx

                float weaponImpactDelay = characterStateController.weapon.weaponImpactDelay;
                // Effects and damage wait for the weapon's impact delay so they line up with the
                // special-power animation started above.
                yield return new WaitForSeconds(weaponImpactDelay);

                ActivateParticleEffect();
                MasterAudio.PlaySoundAndForget(sfxAttackInit);

                for (int i = 0; i < numAffectedFieldElements; i++)
                {
                    // Only Enemy and Player objects are handled below; anything else in the line
                    // is passed over.
                    FieldElementObject fieldElementObject = affectedFieldElements[i].GetObject() as FieldElementObject;

                    if (fieldElementObject is Enemy)
                    {
                        Enemy currEnemy = fieldElementObject as Enemy;
                        CharacterStateControl enemyStateControl = currEnemy.characterStateControl;

                        if(enemyStateControl.IsAlive())
                        {
                            // Immune enemies get only the floating label and no damage or impact
                            // effect.
                            if (enemyStateControl.immuneToPowers)
                            {
                                UIPowerInfoSwipe.instance.ActivateOnCharacter (enemyStateControl.characterModelRef, ScriptLocalization.Combat.Immune, false);
                            }
                            else
                            {
                                // Yielding on each ReceiveDamage coroutine makes the hits land one
                                // after another, with the next target waiting until the previous
                                // one finishes.
                                yield return StartCoroutine(enemyStateControl.ReceiveDamage(this,
                                    casterModelPos,
                                    GetDamage(enemyStateControl.characterRace), // additional damage from caster
                                    "",
                                    true,
                                    true,
                                    true,
                                    true));

                                TriggerStandard laserImpact = EnvironmentControl.instance.GetLaserImpactFX();
                                laserImpact.transform.position = currEnemy.preferredAttackTransform.transform.position;
                                laserImpact.Activate();
                            }
                        }
                    }
                    else if (fieldElementObject is Player)
                    {
                        Player player = fieldElementObject as Player;

                        // Players in the line are not damaged; they only play the duck reaction.
                        player.Duck(1.5f, 0.05f);
                    }
                }

                // A fixed one-second pause before the UI returns, applied only when the line held
                // at least one element.
                yield return new WaitForSeconds(1f);
            }
        }
        else
        {
            // Cancel path: the handler never ran, so this clears the subscription, resets the flag
            // and hides the arrows itself.
            arrowRef.ArrowClickedEvent -= HandleGameFieldArrowClicked;
            waitingForArrowClick = false;
            HideArrows();
        }

        // Runs on both paths and undoes the HideUI call made at activation.
        ShowUI ();

        if (elementTracker)
            elementTracker.Activate(characterStateController);

        isActive = false;
    }

    /// <summary>
    /// Guarded by waitingForArrowClick so a click arriving outside the wait loop does not change
    /// the stored direction.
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
	/// The gaze acts only through CharacterPowerActivated; this and the other turn hooks below
	/// yield immediately and have no effect.
	/// </summary>
	public override IEnumerator CharacterTurnBegins () {
		yield break;
	}

	public override IEnumerator CharacterMovementInit () {
		yield break;
	}

	public override IEnumerator CharacterPointsCollected (CollectibleType type, int number = 1) {
		yield break;
	}

	public override IEnumerator CharacterMovement () {
		yield break;
	}

	public override IEnumerator CharacterMovementCompleted () {
		yield break;
	}

	public override IEnumerator CharacterAttackInit (CharacterStateControl attackThisCharacter) {
		yield break;
	}

	public override IEnumerator CharacterAttackExecuted (CharacterStateControl attackThisCharacter) {
		yield break;
	}

	public override IEnumerator CharacterTurnEnds () {
		yield break;
	}

    /// <summary>
    /// Re-parents the effect to the caster's model and places it at the attack transform with zero
    /// local rotation, so it faces along the model's forward axis before the trigger plays.
    /// </summary>
    protected void ActivateParticleEffect()
    {
        waveBladeGO.SetActive(true);
        waveBladeGO.transform.parent = characterStateController.characterModelRef.gameObject.transform;
        waveBladeGO.transform.position = characterStateController.characterModelRef.preferredAttackTransform.position;
        waveBladeGO.transform.localEulerAngles = Vector3.zero;

        waveBladeTrigger.Activate();
    }

    /// <summary>
    /// Each flag says whether the caller wants that direction, and IsDirectionValid can still veto
    /// it; the overlay camera is switched on here and off again in HideArrows.
    /// </summary>
    protected void ShowArrows(     bool up = false, bool down = false, bool left = false, bool right = false,
                                    bool upLeft = false, bool upRight = false, bool downLeft = false, bool downRight = false)
    {
        arrowGO.SetActive(true);
        // Re-parenting to the model with zero local position and zero world rotation keeps the
        // arrows centred on the caster but aligned with the world axes.
        arrowGO.transform.parent = characterStateController.characterModelRef.gameObject.transform;
        arrowGO.transform.localPosition = Vector3.zero;
        arrowGO.transform.eulerAngles = Vector3.zero;
        arrowRef.TakeGamepadFocus();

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
    /// Checks only the single neighbouring cell in the given direction: DirectionToInt yields row
    /// and column offsets, and the direction is rejected if that cell is off the field, missing or
    /// a wall. For example, with offsets (-1, 0) a caster on row 0 gets row -1 and the arrow stays
    /// hidden.
    /// </summary>
    protected bool IsDirectionValid(GameFieldArrow.ArrowDirection dir)
    {
        GameField gameField = GameField.instance;
        int row = characterStateController.characterFieldElement.FieldElementRow;
        int col = characterStateController.characterFieldElement.FieldElementCol;

        int checkDirRow;
        int checkDirCol;
        GameFieldArrow.DirectionToInt(dir, out checkDirRow, out checkDirCol);

        int castDirRow = row + checkDirRow;
        int castDirCol = col + checkDirCol;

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

    /// <summary>
    /// Drops gamepad focus, hides the arrow and turns off the overlay camera that ShowArrows
    /// enabled.
    /// </summary>
    protected void HideArrows()
    {
        arrowRef.LoseGamepadFocus();
        arrowGO.SetActive(false);

        CameraControl.instance.DeactivateOverlayCamera();
    }

    /// <summary>
    /// Runs every frame while the power is active, so the effect keeps following the model as it
    /// turns.
    /// </summary>
    void Update()
    {
        // Move effect with character
        if (isActive && waveBladeGO != null)
            waveBladeGO.transform.position = characterStateController.characterModelRef.preferredAttackTransform.position + 
                    (characterStateController.characterModelRef.transform.forward * eyeSpacing);
    }

}
