/*
 * Runs a gamepad-driven cursor for picking a character or a board tile in one of five modes, each
 * opened by its own Activate method. Each of those methods sets pickerMode, fills the shared
 * targets list or the tile list, places the cursor and blocks input for 0.25 s. While the picker
 * is activated, Update polls submit, cancel and the stick each frame. In the list modes the stick
 * steps through the list with PrevTarget and NextTarget; in the free tile mode it walks to
 * neighbouring tiles. On submit the choice goes to the player's selection control, the power unit,
 * the stats panel or the elementTouchedEvent listener, and the picker closes. Cursor moves go
 * through SetPositionFromWorldPosition, which maps a world point into the UI camera and tweens the
 * indicator there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIGamePadCharacterPicker : UITransition
{
    public delegate void PickerArrivedAtTarget(FieldElement fe);

    /// <summary>
    /// Raised by TargetFieldElement each time it moves the cursor, including the first placement on
    /// activation. It is not raised for stick moves in the free tile mode, which bypass
    /// TargetFieldElement.
    /// </summary>
    public event PickerArrivedAtTarget pickerArrivedEvent;
    /// <summary>
    /// Invoked on submit in the two tile modes. While it has no subscriber, submit does nothing in
    /// those modes.
    /// </summary>
    public event ElementClicked elementTouchedEvent;

    public PickerMode pickerMode = PickerMode.ATTACK;
    /// <summary>
    /// Set in Awake and OnEnable and cleared in OnDisable, so it is null while this object is
    /// inactive.
    /// </summary>
    public static UIGamePadCharacterPicker instance;
    public GameObject currentTargetIndicator;
    public UITransitionElement element;

    public Transform attackRoot;
    public Transform inspectRoot;

    /// <summary>
    /// Index into targets in the character modes and into fieldElementsForSelectLocation in the
    /// from-list mode. PrevTarget and NextTarget wrap it at both ends.
    /// </summary>
    int currentTargetIndex;

    /// <summary>
    /// Filled with an `as` cast, so it is null when the acting character is not a
    /// PlayerStateControl. AttackCurrentTarget reads it.
    /// </summary>
    PlayerStateControl player = null;
    List<CharacterStateControl> targets;

    SpecialPowerSelectUnit currentPowerSelectUnit;

    List<FieldElement> fieldElementsForSelectLocation;
    /// <summary>
    /// The tile the stick moves from in the free tile mode. TargetFieldElement also overwrites it
    /// in every mode.
    /// </summary>
    FieldElement currentFieldElementForSelectLocation;

    /// <summary>
    /// Counts down in unscaled time, and Update ignores all input while it is above zero. In the
    /// list modes Update sets it to INPUT_INTERVAL (0.15), but PrevTarget and NextTarget then
    /// overwrite it with 0.33, so the stick repeats every 0.33 s there.
    /// </summary>
    float inputTimer = 0f;
    const float INPUT_INTERVAL = 0.15f;

    void OnEnable()
    {
        instance = this;
    }

    void OnDisable()
    {
        instance = null;
    }

    protected override void Awake()
    {
        base.Awake();
        instance = this;
        this.targets = new List<CharacterStateControl>();
        // Update reads this mode back when it turns stick input into a board direction in the free
        // tile mode.
        RCPlayerPrefs.SetGamepadDirectionMode(GamepadDirectionMode.SCREEN);

        this.attackRoot.gameObject.SetActive(false);
        this.inspectRoot.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides both roots so neither the attack nor the inspect cursor art stays visible after
    /// closing.
    /// </summary>
    public override void Deactivate()
    {
        base.Deactivate();
        this.attackRoot.gameObject.SetActive(false);
        this.inspectRoot.gameObject.SetActive(false);
    }

    void Update()
    {
        if (this.isActivated == false)
            return;

        // Using unscaled time keeps the countdown running when Time.timeScale is zero. The clamp
        // stops it from going below zero.
        this.inputTimer = Mathf.Clamp(this.inputTimer - Time.unscaledDeltaTime, 0f, float.PositiveInfinity);
        if (this.inputTimer > 0f) return;

        // Submit is checked before cancel and the stick. Each handled case returns, so at most one
        // action happens per frame, and a tile-mode submit that is refused falls through to the
        // cancel and stick checks.
        if (RCInput.GetButtonDown_Submit() == true)
        {
            if (this.pickerMode == PickerMode.ATTACK)
            {
                AttackCurrentTarget();
                return;
            }
            else if (this.pickerMode == PickerMode.POWER_SELECT_CHARACTER)
            {
                PowerSelectTarget();
                return;
            }
            else if (this.pickerMode == PickerMode.POWER_SELECT_FIELDELEMENT)
            {
                // Submit only counts once an empty tile is current and someone listens. Otherwise
                // input falls through and the picker stays open.
                if (this.elementTouchedEvent != null && this.currentFieldElementForSelectLocation != null && this.currentFieldElementForSelectLocation.GetCharacter() == null)
                {
                    this.currentFieldElementForSelectLocation.ShowFloorSelected(false);
                    this.elementTouchedEvent(currentFieldElementForSelectLocation);

                    Deactivate();
                    return;
                }
            }
            else if (this.pickerMode == PickerMode.POWER_SELECT_FIELDELEMENT_FROMLIST)
            {
                if (this.elementTouchedEvent != null && this.currentFieldElementForSelectLocation != null)
                {
                    this.elementTouchedEvent(currentFieldElementForSelectLocation);

                    Deactivate();
                    return;
                }
            }
            else if (this.pickerMode == PickerMode.VIEW_STATS)
            {
                // Opens the stats panel for the current target, then closes the picker.
                ShowStatsOnTarget();
                Deactivate();
                return;
            }
        }

        if (RCInput.GetButtonDown_Cancel() == true)
        {
            // Unlike a plain Deactivate, this also clears player.
            DeactivateUI();
            return;
        }

        float axisX = Input.GetAxis("Joystick Horizontal");
        float axisY = Input.GetAxis("Joystick Vertical");

        if (this.pickerMode == PickerMode.ATTACK ||
            this.pickerMode == PickerMode.POWER_SELECT_CHARACTER ||
            this.pickerMode == PickerMode.POWER_SELECT_FIELDELEMENT_FROMLIST ||
            this.pickerMode == PickerMode.VIEW_STATS)
        {
            // Only the X axis is read in the list modes, with a dead zone of ±0.5.
            if (axisX < -0.5f)
            {
                this.inputTimer = INPUT_INTERVAL;
                PrevTarget();
            }
            else if (axisX > 0.5f)
            {
                this.inputTimer = INPUT_INTERVAL;
                NextTarget();
            }
        }
        else if (this.pickerMode == PickerMode.POWER_SELECT_FIELDELEMENT)
        {
            // CENTRE means the stick is inside its dead zone, so nothing moves and the timer is
            // not set.
            Position dir = Utilities.GetPositionFromAxisInput(axisX, axisY, RCPlayerPrefs.GetGamepadDirectionMode());
            if (dir != Position.CENTRE)
            {
                this.inputTimer = INPUT_INTERVAL;

                // The cursor only moves onto an existing tile with no character on it. Otherwise
                // it stays put, but the timer is still set because that happened above.
                FieldElement fe = this.currentFieldElementForSelectLocation.GetBestNeighbourByDirection(dir, false);
                if (fe && fe.GetCharacter() == null)
                {
                    this.currentFieldElementForSelectLocation.ShowFloorSelected(false);
                    fe.ShowFloorSelected(true);
                    this.currentFieldElementForSelectLocation = fe;

                    SetPositionFromWorldPosition(fe.GetLocator().transform.position);
                }
            }
        }
    }

    /// <summary>
    /// Opens the picker before scanning, so with no targets it opens and closes at once. Targets
    /// are every character standing on a tile that shows a target indicator, gathered row by row.
    /// </summary>
    public void ActivateForAttack(CharacterStateControl currCharacter)
    {
        this.attackRoot.gameObject.SetActive(true);
        this.inspectRoot.gameObject.SetActive(false);

        this.inputTimer = 0.25f;
        this.pickerMode = PickerMode.ATTACK;

        PlayerStateControl ps = currCharacter as PlayerStateControl;
        this.player = ps;

        this.targets = new List<CharacterStateControl>();
        Activate();
        int cols = GameField.instance.GameFieldCols;
        int rows = GameField.instance.GameFieldRows;
        for (int row = 0; row < rows; row++)
        {
            for (int col = 0; col < cols; col++)
            {
                FieldElement fe = GameField.instance.fieldElements[col, row];
                if (fe == null) continue;
                if (!fe.IsShowingTargetIndicator()) continue;
                CharacterStateControl csc = fe.GetCharacterStateControl();
                if (csc)
                    this.targets.Add(csc);
            }
        }
        if (this.targets.Count > 0)
        {
            UISpecialInfo.instance.ActivateThenHide("Attack a target", 2f);
        }
        else
        {
            Deactivate();
            Debug.Log("no targets in range");
            return;
        }

        this.currentTargetIndex = 0;
        // Sorts nearest first by distance between model positions. For example, targets at
        // distances 3 and 1.5 end up ordered 1.5 then 3, so index 0 is the closest.
        this.targets.Sort(delegate(CharacterStateControl x, CharacterStateControl y)
        {
             return Vector3.Distance(x.characterModelRef.transform.position, currCharacter.characterModelRef.transform.position).CompareTo(Vector3.Distance(y.characterModelRef.transform.position, currCharacter.characterModelRef.transform.position));
        });

        // Passing the attacker's tile snaps the indicator there with zero duration, so the cursor
        // then visibly slides from the attacker to the nearest target.
        TargetFieldElement(this.targets[this.currentTargetIndex].characterFieldElement, this.player.characterFieldElement.GetLocator().transform.position);
    }

    public void ActivateForInspectInfo()
    {
        this.attackRoot.gameObject.SetActive(false);
        this.inspectRoot.gameObject.SetActive(true);

        Debug.Log("ActivateForInspectInfo");
        this.inputTimer = 0.25f;
        this.pickerMode = PickerMode.VIEW_STATS;

        this.currentTargetIndex = 0;

        // Copies the turn list, so sorting below leaves MasterControl's list untouched.
        List<CharacterStateControl> cptl = new List<CharacterStateControl>(MasterControl.instance.characterTurnList);
        this.targets.Clear();
        foreach (CharacterStateControl csc in cptl)
        {
            this.targets.Add(csc);
        }

        // Orders characters by world X so left and right on the stick step through them along that
        // axis.
        this.targets.Sort(delegate(CharacterStateControl x, CharacterStateControl y)
        {
            return x.transform.position.x.CompareTo(y.transform.position.x);
        });

        // If the list is empty the picker is never activated. The cursor starts on the acting
        // character, and currentTargetIndex is set to that character's place in the sorted list.
        if (this.targets.Count > 0)
        {
            Activate();
            Debug.Log("found " + this.targets.Count + " targets.");
            UISpecialInfo.instance.ActivateThenHide("Select a target to view info", 2f);

            // Matches by field element rather than by object. If no entry matches,
            // currentTargetIndex stays 0 while the cursor still shows the acting character, so the
            // first NextTarget jumps to index 1.
            int currIndex = this.targets.FindIndex(c => c.characterFieldElement == MasterControl.instance.currCharacter.characterFieldElement);
            if (currIndex >= 0)
                this.currentTargetIndex = currIndex;
            TargetFieldElement(MasterControl.instance.currCharacter.characterFieldElement);
        }
    }

    /// <summary>
    /// Like the attack mode, the picker opens before the count is checked and closes again if
    /// validTargets is empty. Targets are ordered by model X.
    /// </summary>
    public void ActivateForPowerSelectUnit(SpecialPowerSelectUnit power, CharacterStateControl powerOwner, List<CharacterStateControl> validTargets)
    {
        Debug.LogWarning("UIGamePadCharacterPicker - activate for power select unit");
        this.attackRoot.gameObject.SetActive(true);
        this.inspectRoot.gameObject.SetActive(false);

        Debug.Log("number of valid targets: ");
        Debug.Log(validTargets.Count);

        PlayerStateControl ps = powerOwner as PlayerStateControl;
        this.player = ps;

        this.inputTimer = 0.25f;
        this.pickerMode = PickerMode.POWER_SELECT_CHARACTER;
        this.currentPowerSelectUnit = power;

        this.targets.Clear();

        Activate();

        foreach(CharacterStateControl csc in validTargets)
        {
            this.targets.Add(csc);
        }

        this.targets.Sort(delegate(CharacterStateControl x, CharacterStateControl y)
        {
            return x.characterModelRef.transform.position.x.CompareTo(y.characterModelRef.transform.position.x);
        });

        if (this.targets.Count > 0)
        {
            UISpecialInfo.instance.ActivateThenHide("Select a target", 2f);
        }
        else
        {
            Deactivate();
            Debug.Log("no targets");
            return;
        }

        this.currentTargetIndex = 0;

        TargetFieldElement(this.targets[this.currentTargetIndex].characterFieldElement);
    }

    /// <summary>
    /// Cycles through a copy of the given tiles. The cursor starts at the acting character's tile,
    /// and TargetFieldElement then moves it to the first list entry.
    /// </summary>
    public void ActivateForPowerSelectLocationFromList(CharacterStateControl currCharacter, List<FieldElement> fieldElements)
    {
        PlayerStateControl ps = currCharacter as PlayerStateControl;
        this.player = ps;

        this.attackRoot.gameObject.SetActive(true);
        this.inspectRoot.gameObject.SetActive(false);

        this.inputTimer = 0.25f;

        Activate();

        Debug.Log("UIGamePadCharacterPicker - activate for power select location from list.");

        this.pickerMode = PickerMode.POWER_SELECT_FIELDELEMENT_FROMLIST;
        this.fieldElementsForSelectLocation = new List<FieldElement>();

        for (int i = 0; i < fieldElements.Count; i++)
        {
            this.fieldElementsForSelectLocation.Add(fieldElements[i]);
        }

        if (this.fieldElementsForSelectLocation.Count == 0)
        {
            Deactivate();
            Debug.Log("no locations");
            return;
        }

        SetPositionFromWorldPosition(currCharacter.characterFieldElement.GetLocator().transform.position);

        currentFieldElementForSelectLocation = currCharacter.characterFieldElement;

        this.currentTargetIndex = 0;
        // The list is not empty here, since an empty list closes the picker above.
        TargetFieldElement(this.fieldElementsForSelectLocation[this.currentTargetIndex]);
    }

    /// <summary>
    /// The stick moves freely between tiles here, with no list cycling. The empty tiles are
    /// gathered by visiting the grid through the index arrays returned by Utilities.RandomIntArray.
    /// The cursor starts on the acting character's own tile.
    /// </summary>
    public void ActivateForPowerSelectLocation(CharacterStateControl currCharacter)
    {
        PlayerStateControl ps = currCharacter as PlayerStateControl;
        this.player = ps;

        this.attackRoot.gameObject.SetActive(true);
        this.inspectRoot.gameObject.SetActive(false);

        
        this.inputTimer = 0.25f;

        Activate();

        Debug.Log("UIGamePadCharacterPicker - activate for power select location");

        this.pickerMode = PickerMode.POWER_SELECT_FIELDELEMENT;
        this.fieldElementsForSelectLocation = new List<FieldElement>();

        GameField gameField = GameField.instance;

        int cols = gameField.GameFieldCols;
        int rows = gameField.GameFieldRows;

        int[] randCols = Utilities.RandomIntArray(cols);
        int[] randRows = Utilities.RandomIntArray(rows);
        
        for (int row = 0; row < rows; row++)
        {
            for (int col = 0; col < cols; col++)
            {
                FieldElement fe = gameField.fieldElements[randCols[col], randRows[row]];
                if (fe != null && fe.GetCharacter() == null)
                {
                    this.fieldElementsForSelectLocation.Add(fe);
                }
            }
        }

        SetPositionFromWorldPosition(currCharacter.characterFieldElement.GetLocator().transform.position);

        currentFieldElementForSelectLocation = currCharacter.characterFieldElement;
    }

    public void DeactivateUI()
    {
        this.player = null;
        Deactivate();
    }

    /// <summary>
    /// Steps back and wraps to the end of the list; with 3 entries, index 0 becomes 2. It does
    /// nothing in the free tile mode.
    /// </summary>
    public void PrevTarget()
    {
        Debug.Log("prev target");
        this.inputTimer = 0.33f;

        if (this.pickerMode == PickerMode.POWER_SELECT_CHARACTER ||
            this.pickerMode == PickerMode.ATTACK ||
            this.pickerMode == PickerMode.VIEW_STATS)
        {
            this.currentTargetIndex--;
            if (this.currentTargetIndex < 0)
            {
                this.currentTargetIndex = this.targets.Count - 1;
            }

            TargetFieldElement(this.targets[this.currentTargetIndex].characterFieldElement);
        }
        else if (this.pickerMode == PickerMode.POWER_SELECT_FIELDELEMENT_FROMLIST)
        {
            this.currentTargetIndex--;
            if (this.currentTargetIndex < 0)
            {
                this.currentTargetIndex = this.fieldElementsForSelectLocation.Count - 1;
            }

            TargetFieldElement(this.fieldElementsForSelectLocation[this.currentTargetIndex]);
        }
    }

    /// <summary>
    /// Steps forward and wraps to the start; with 3 entries, index 2 becomes 0.
    /// </summary>
    public void NextTarget()
    {
        Debug.Log("next target");
        this.inputTimer = 0.33f;

        if (this.pickerMode == PickerMode.POWER_SELECT_CHARACTER ||
            this.pickerMode == PickerMode.ATTACK ||
            this.pickerMode == PickerMode.VIEW_STATS)
        {
            this.currentTargetIndex++;
            if (this.currentTargetIndex >= this.targets.Count)
            {
                this.currentTargetIndex = 0;
            }

            TargetFieldElement(this.targets[this.currentTargetIndex].characterFieldElement);
        }
        else if (this.pickerMode == PickerMode.POWER_SELECT_FIELDELEMENT_FROMLIST)
        {
            this.currentTargetIndex++;
            if (this.currentTargetIndex >= this.fieldElementsForSelectLocation.Count)
            {
                this.currentTargetIndex = 0;
            }

            TargetFieldElement(this.fieldElementsForSelectLocation[this.currentTargetIndex]);
        }
    }

    /// <summary>
    /// Closes the picker first, then hands the chosen character's tile to the player's selection
    /// control as a forced click.
    /// </summary>
    public void AttackCurrentTarget()
    {
        Deactivate();
        Debug.Log("making attack");
        this.player.selectionControlRef.ForceClickOn(this.targets[this.currentTargetIndex].characterFieldElement);
    }

    /// <summary>
    /// Gives the chosen character to the power unit, then drops the reference to it.
    /// </summary>
    public void PowerSelectTarget()
    {
        Deactivate();
        Debug.Log("setting power target");
        this.currentPowerSelectUnit.SetTargetCharacter(this.targets[this.currentTargetIndex]);
        this.currentPowerSelectUnit = null;
    }

    /// <summary>
    /// Only opens the panel; in VIEW_STATS, Update closes the picker afterwards.
    /// </summary>
    public void ShowStatsOnTarget()
    {
        CharacterStateControl csc = this.targets[this.currentTargetIndex];
        UIEnemyStatus.instance.Activate(csc);
    }

    /// <summary>
    /// A zero vector, the default, means no start point. So a start exactly at the world origin is
    /// treated as none.
    /// </summary>
    void TargetFieldElement(FieldElement target, Vector3 originalPosition = default(Vector3))
    {
        if (originalPosition != default(Vector3))
        {
            SetPositionFromWorldPosition(originalPosition, 0f);
        }

        SetPositionFromWorldPosition(target.GetLocator().transform.position);

        if (this.pickerArrivedEvent != null)
        {
            this.pickerArrivedEvent(target);
        }

        currentFieldElementForSelectLocation = target;
    }

    /// <summary>
    /// Converts the world point to viewport coordinates through the main camera, then back to a
    /// world point through the UI camera at the UI root's local depth. A point at the centre of the
    /// game view, viewport (0.5, 0.5), lands at the centre of the UI camera's view. Each call
    /// starts another tween coroutine alongside any that are still running.
    /// </summary>
    void SetPositionFromWorldPosition(Vector3 worldPosition, float duration = INPUT_INTERVAL)
    {
        Camera uiCam = UIMaster.instance.uiCamera;
        Camera gameCam = Camera.main;

        Vector3 viewPos = new Vector3();
        viewPos.z = UIMaster.instance.rootTransform.localPosition.z;
        Vector3 v1 = gameCam.WorldToViewportPoint(worldPosition);
        viewPos.x = v1.x;
        viewPos.y = v1.y;
        Vector3 finalWorldPos = uiCam.ViewportToWorldPoint(viewPos);

        StartCoroutine(this.MoveIndicatorTo(finalWorldPos, duration));
    }

    /// <summary>
    /// Eases from wherever the indicator is now, using scaled time. With duration 0, the first
    /// frame's positive timer over 0 is infinity, which clamps to 1, so the indicator jumps in a
    /// single frame.
    /// </summary>
    IEnumerator MoveIndicatorTo(Vector3 endPos, float duration)
    {
        Vector3 startPos = this.currentTargetIndicator.transform.position;
        float timer = 0f;
        float t = 0f;
        while (t < 1f)
        {
            timer += Time.deltaTime;
            t = Mathf.Clamp01(timer / duration);
            t = EaseHelper.GetTweenValue(0f, 1f, t, EaseHelper.EaseType.easeInOutCirc);
            Vector3 pos = Vector3.Lerp(startPos, endPos, t);
            this.currentTargetIndicator.transform.position = pos;
            yield return new WaitForEndOfFrame();
        }

        yield return null;
    }

    public enum PickerMode
    {
        ATTACK,
        POWER_SELECT_CHARACTER,
        POWER_SELECT_FIELDELEMENT,
        POWER_SELECT_FIELDELEMENT_FROMLIST,
        VIEW_STATS
    }
}
