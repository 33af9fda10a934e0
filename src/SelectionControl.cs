/*
 * Builds a path of field elements from mouse drags or gamepad steps and reports it through events
 * and a callback. Awake routes the InputTracker's mouse events into the handlers here. A caller
 * first arms a selection with GetSelection, which creates or clears the list and stores the
 * callback and an optional validator. SetActive then picks whether input is ignored, only reports
 * touched and clicked elements, or lets a drag build a path. A mouse drag starts only on the
 * element holding the player's character model, grows through neighbouring elements, and trims
 * back when the pointer rests on an earlier element. Ending a path may wait for a move-confirm
 * dialog before SelectionEndedEvent and the callback run, and list changes raise
 * SelectionUpdatedEvent, which also drives the path sounds.
 */
using DarkTonic.MasterAudio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SelectionControl : MonoBehaviour
{
    /// <summary>
    /// Disabled also switches the InputTracker off through SetActive. Clicking reports touched and
    /// clicked elements without building a path. ClickingAndDraging lets a drag build a path and
    /// still reports clicks while no path is in progress.
    /// </summary>
    public enum ActiveState
    {
        Disabled,
        Clicking,
        ClickingAndDraging
    }

    /// <summary>
    /// InputTracker on the same GameObject; it supplies the mouse events and the inputMode that
    /// makes the mouse handlers stand aside for the gamepad.
    /// </summary>
    public InputTracker inputTrackerRef { get; private set; }
    
    /// <summary>
    /// Ordered path, with the start element at index 0 and the newest at the end. It stays null
    /// until GetSelection, AddToSelection or ClearSelection creates it. The same instance is passed
    /// to every event and to the callback, so a stored reference sees later changes.
    /// </summary>
    public List<FieldElement> currSelection { get; private set; } = null;

    private PlayerStateControl playerControlRef;
    /// <summary>
    /// True from the start of a path until mouse-up, confirmation or a clear. While true, clicks
    /// are not reported and GetSelection does nothing beyond storing a first callback.
    /// </summary>
    public bool selectionInProgress { get; private set; } = false;

    public ActiveState activeState { get; private set; }

    public event SelectionUpdated SelectionUpdatedEvent;
    public event SelectionStarted SelectionStartedEvent;
    public event SelectionEnded SelectionEndedEvent;
    public event ElementClicked elementClickedEvent;
    public event ElementClicked elementTouchedEvent;

    /// <summary>
    /// Set only by the first GetSelection call with a non-null callback and never reset here, so
    /// later calls cannot replace it.
    /// </summary>
    private SelectionAcquiredCallback currSelectionAcquiredCallback = null;
    /// <summary>
    /// Optional filter; a false result rejects the candidate element. Each GetSelection that gets
    /// past the in-progress check overwrites it, with null if none is passed.
    /// </summary>
    private ValidateNewSelection currValidateSelectionDelegate = null;

    /// <summary>
    /// Most recent element handled during a drag; HandleMouseMove skips further move events over
    /// it.
    /// </summary>
    private FieldElement lastSelectedFieldElement = null;
    private FieldElement lastSelectedIsAlreadySelectedFieldElement = null; // Used with the alreadySelectedStartTime to force a path segment to be removed if hovered for long enough
    /// <summary>
    /// Time.time when hovering over an element already in the path began.
    /// </summary>
    private float alreadySelectedStartTime = 0;
    /// <summary>
    /// Seconds of hovering before the path is trimmed. With a hover starting at t = 5.00, the first
    /// move event after t = 5.10 trims.
    /// </summary>
    private const float ALREADY_SELECTED_TIMEOUT = 0.1f;

    /// <summary>
    /// Holds a value only for the duration of one HandleMouseClick call.
    /// </summary>
    private FieldElement clickedFieldElement = null;

    /// <summary>
    /// Set by Pause and UnPause; both this and disablePlayerInput make the mouse handlers return
    /// early, but only paused also blocks clicks.
    /// </summary>
    private bool paused = false;
    private bool disablePlayerInput = false;

    /// <summary>
    /// Editor-only aid: draws a cyan wire sphere of radius 0.2 at each selected element's locator.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (currSelection != null && currSelection.Count > 0)
        {
            Gizmos.color = Color.cyan;
            foreach (FieldElement fe in currSelection)
            {
                Gizmos.DrawWireSphere(fe.GetLocator().transform.position, 0.2f);
            }
        }
    }

    void Awake()
    {
        playerControlRef = gameObject.GetComponent<PlayerStateControl>();

        inputTrackerRef = gameObject.GetComponent<InputTracker>();
        // The tracker stays off until SetActive is called with something other than Disabled.
        inputTrackerRef.SetActive(false);
        inputTrackerRef.inputCamera = Camera.main;
        inputTrackerRef.MouseDownEvent += HandleMouseDown;
        inputTrackerRef.MouseMoveEvent += HandleMouseMove;
        inputTrackerRef.MouseUpEvent += HandleMouseUp;
        inputTrackerRef.ClickEvent += HandleMouseClick;

        SelectionUpdatedEvent += PlayPathSound;

        // Runs on every mouse-up, so the first update of the next path starts from -1 and plays no
        // draw sound.
        inputTrackerRef.MouseUpEvent += ResetPreviousPathSize;
    }

    /// <summary>
    /// Reports a clicked element only in the two active states and only when no path is being
    /// built. Unlike the other handlers it ignores disablePlayerInput and gamepad mode.
    /// </summary>
    private void HandleMouseClick(GameObject clickedObject, Vector3 mousePos)
    {
        if (paused)
        {
            return;
        }

        if (activeState == ActiveState.Clicking || activeState == ActiveState.ClickingAndDraging)
        {
            if (!selectionInProgress && clickedObject != null)
            {
                clickedFieldElement = clickedObject.GetComponent<FieldElement>();
                if (clickedFieldElement && elementClickedEvent != null)
                {
                    elementClickedEvent(clickedFieldElement);
                }
                clickedFieldElement = null;
            }
        }
    }

    /// <summary>
    /// Fires elementClickedEvent directly, skipping the state, pause and input checks.
    /// </summary>
    public void ForceClickOn(FieldElement fe)
    {
        if (fe && elementClickedEvent != null)
        {
            elementClickedEvent(fe);
        }
    }


    public void DisablePlayerInput(bool isDisabled)
    {
        disablePlayerInput = isDisabled;
    }

    public void SetActive(ActiveState active)
    {
        activeState = active;
        // The tracker is enabled for both active states.
        inputTrackerRef.SetActive(activeState != ActiveState.Disabled);
    }

    /// <summary>
    /// In Clicking state a press reports the touched element. In ClickingAndDraging a press starts
    /// a path, but only on the element whose object is the player's character model. currSelection
    /// must already exist, so GetSelection has to be called first.
    /// </summary>
    public void HandleMouseDown(GameObject overObject, Vector3 mousePos)
    {
        if (disablePlayerInput) { return; }
        if (paused)
        {
            return;
        }

        // Don't process this event if using the Gamepad
        if (inputTrackerRef.inputMode == InputMode.GAMEPAD)
        {
            return;
        }

        if (activeState == ActiveState.Clicking && overObject != null)
        {
            if (elementTouchedEvent != null)
            {
                FieldElement fe = overObject.GetComponent<FieldElement>();
                if (fe != null)
                {
                    elementTouchedEvent(fe);
                }
            }
        }

        if (activeState == ActiveState.ClickingAndDraging && !selectionInProgress && overObject != null)
        {
            FieldElement fe = overObject.GetComponent<FieldElement>();
            if (fe != null)
            {
                if (fe.GetObject() == playerControlRef.characterModelRef)
                {
                    selectionInProgress = true;
                    // The start element becomes both lastSelectedFieldElement and index 0, so
                    // moving within it does not process it again.
                    lastSelectedFieldElement = fe;
                    currSelection.Add(fe);
                    if (SelectionStartedEvent != null)
                    {
                        SelectionStartedEvent();
                    }
                    if (SelectionUpdatedEvent != null)
                    {
                        SelectionUpdatedEvent(currSelection);
                    }
                }
            }
        }
    }

    /// <summary>
    /// In Clicking state every move over an element reports it as touched. During a drag each newly
    /// entered element is passed to ProcessSelectedFieldElement.
    /// </summary>
    public void HandleMouseMove(GameObject overObject, Vector3 mousePos)
    {
        if (disablePlayerInput) { return; }
        if (paused)
        {
            return;
        }

        // Don't process this event if using the Gamepad
        if (inputTrackerRef.inputMode == InputMode.GAMEPAD)
        {
            return;
        }

        if (activeState == ActiveState.Clicking && overObject != null)
        {
            if (elementTouchedEvent != null)
            {
                FieldElement fe = overObject.GetComponent<FieldElement>();
                if (fe != null)
                {
                    elementTouchedEvent(fe);
                }
            }
        }

        if (activeState == ActiveState.ClickingAndDraging && selectionInProgress && overObject != null)
        {
            FieldElement fe = overObject.GetComponent<FieldElement>();
            if (fe != null)
            {
                if (fe != lastSelectedFieldElement)
                {
                    ProcessSelectedFieldElement(fe);
                }
            }
        }
    }

    public void HandleMouseUp(GameObject overObject, Vector3 mousePos)
    {
        // Runs as a coroutine so that waiting for the confirm dialog can span several frames.
        StartCoroutine(HandleMouseUpRoutine(overObject, mousePos));
    }

    private IEnumerator HandleMouseUpRoutine(GameObject overObject, Vector3 mousePos)
    {
        if (disablePlayerInput) { yield break; }
        if (paused)
        {
            yield break;
        }

        // While the confirm dialog is showing, mouse-ups are ignored; the routine already waiting
        // below handles its result.
        if (UIMoveConfirm.instance.isActivated)
        {
            yield break;
        }

        // Don't process this event if using the Gamepad
        if (inputTrackerRef.inputMode == InputMode.GAMEPAD)
        {
            yield break;
        }

        if (activeState == ActiveState.ClickingAndDraging && selectionInProgress)
        {
            // Confirmation is asked only when the path holds more than the start element and the
            // saved setting enables it.
            if (SaveControl.GetMoveConfirmEnabled() && currSelection.Count > 1)
            {
                if (UIMoveConfirm.instance.result != UIMoveConfirm.MoveConfirmResult.INACTIVE)
                {
                    Debug.LogWarning("SelectionControl.HandleMouseUpRoutine() - UIMoveConfirm is NOT in the expected INACTIVE state!");
                    if (UIMoveConfirm.instance.isActivated)
                    {
                        Debug.LogWarning("SelectionControl.HandleMouseUpRoutine() - UIMoveConfirm is unexpectedly Activated. Deactivating before proceeding.");
                        UIMoveConfirm.instance.Deactivate();
                    }
                }

                selectionInProgress = false;
                // activeState is set directly rather than through SetActive, so the InputTracker
                // stays enabled while drag handling is off.
                activeState = ActiveState.Disabled;

                // The dialog is placed on the last element of the path.
                UIMoveConfirm.instance.ActivateOnFieldElement(currSelection[currSelection.Count - 1]);

                // Polls once per frame until the dialog's result leaves WAITING.
                while (UIMoveConfirm.instance.result == UIMoveConfirm.MoveConfirmResult.WAITING)
                {
                    yield return null;
                }

                activeState = ActiveState.ClickingAndDraging;

                // On NO the result is reset, the selection is ended and then emptied, and the
                // empty list is published. The acquired callback is not called on this branch.
                if (UIMoveConfirm.instance.result == UIMoveConfirm.MoveConfirmResult.NO)
                {
                    UIMoveConfirm.instance.result = UIMoveConfirm.MoveConfirmResult.INACTIVE;
                    if (SelectionEndedEvent != null)
                    {
                        SelectionEndedEvent(currSelection);
                    }
                    Debug.Log("clearing selection");
                    currSelection.Clear();
                    if (SelectionUpdatedEvent != null)
                    {
                        SelectionUpdatedEvent(currSelection);
                    }

                    yield break;
                }

                // Else is YES
                UIMoveConfirm.instance.result = UIMoveConfirm.MoveConfirmResult.INACTIVE;
            }

            // Reached when no confirmation was needed or the answer was YES; the callback receives
            // the finished path.
            selectionInProgress = false;
            if (SelectionEndedEvent != null)
            {
                SelectionEndedEvent(currSelection);
            }

            if (currSelectionAcquiredCallback != null)
            {
                currSelectionAcquiredCallback(currSelection);
            }
        }

        yield return null;
    }

    /// <summary>
    /// Gamepad counterpart of the mouse-up routine, to be run as a coroutine by its caller. It
    /// skips the pause, input-mode and activeState checks. On NO it also hands control back through
    /// GamepadInputManager.TurnBegins.
    /// </summary>
    public IEnumerator HandleGamepadSelectionDone()
    {
        if (selectionInProgress)
        {
            if (SaveControl.GetMoveConfirmEnabled() && currSelection.Count > 1)
            {
                if (UIMoveConfirm.instance.result != UIMoveConfirm.MoveConfirmResult.INACTIVE)
                {
                    Debug.LogWarning("SelectionControl.HandleMouseUpRoutine() - UIMoveConfirm is NOT in the expected INACTIVE state!");
                    if (UIMoveConfirm.instance.isActivated)
                    {
                        Debug.LogWarning("SelectionControl.HandleMouseUpRoutine() - UIMoveConfirm is unexpectedly Activated. Deactivating before proceeding.");
                        UIMoveConfirm.instance.Deactivate();
                    }
                }

                selectionInProgress = false;
                activeState = ActiveState.Disabled;

                UIMoveConfirm.instance.ActivateOnFieldElement(currSelection[currSelection.Count - 1]);

                while (UIMoveConfirm.instance.result == UIMoveConfirm.MoveConfirmResult.WAITING)
                {
                    yield return null;
                }

                activeState = ActiveState.ClickingAndDraging;

                if (UIMoveConfirm.instance.result == UIMoveConfirm.MoveConfirmResult.NO)
                {
                    UIMoveConfirm.instance.result = UIMoveConfirm.MoveConfirmResult.INACTIVE;
                    if (SelectionEndedEvent != null)
                    {
                        SelectionEndedEvent(currSelection);
                    }
                    Debug.Log("clearing selection");
                    currSelection.Clear();
                    if (SelectionUpdatedEvent != null)
                    {
                        SelectionUpdatedEvent(currSelection);
                    }

                    GamepadInputManager.instance.TurnBegins(playerControlRef);

                    yield break;
                }

                // Else is YES
                UIMoveConfirm.instance.result = UIMoveConfirm.MoveConfirmResult.INACTIVE;
            }

            selectionInProgress = false;
            if (SelectionEndedEvent != null)
            {
                SelectionEndedEvent(currSelection);
            }

            if (currSelectionAcquiredCallback != null)
            {
                currSelectionAcquiredCallback(currSelection);
            }
        }

        yield return null;
    }

    /// <summary>
    /// Gamepad entry point; it creates the list when needed. Unlike the mouse path, there is no
    /// adjacency check and no hover delay.
    /// </summary>
    public void AddToSelection(FieldElement fe)
    {
        if (currSelection == null)
        {
            currSelection = new List<FieldElement>();
        }

        ProcessFieldElementGamepadInput(fe);
    }

    /// <summary>
    /// Adds the element, or trims the path back to it if it is already present. With
    /// deletingFromButton set, the matched element itself is removed instead.
    /// </summary>
    public void ProcessFieldElementGamepadInput(FieldElement newFieldElement, bool deletingFromButton = false)
    {
        int selectionCount = currSelection.Count;

        // Before inserting or removing the second element, START a selection.
        if (selectionCount == 2 && SelectionStartedEvent != null)
        {
            // Fires when the count is exactly 2 before this change. With [A,B], adding C fires it;
            // with [A], adding B does not. A retraction at count 2 fires it too.
            SelectionStartedEvent();
        }

        // Search for an already selected FieldElement in current selection
        int idx = -1;
        // Scans from the end, so the last occurrence is found, and stops at the first match.
        for (int i = selectionCount - 1; idx == -1 && i >= 0; --i)
        {
            if (currSelection[i] == newFieldElement)
            {
                idx = i;
            }
        }

        // If the new element is already part of the selection, we need to remove
        // all path segments from idx+1 onwards
        if (idx != -1)
        {
            if (!deletingFromButton)
            {
                // Keeps everything up to and including the match. With [A,B,C,D] and B again, idx
                // = 1, so 2 items are removed from index 2, leaving [A,B].
                currSelection.RemoveRange(idx + 1, selectionCount - (idx + 1));
            }
            else // deleting from B gamepad button
            {
                // List.Remove drops the first occurrence of the element.
                currSelection.Remove(newFieldElement);
            }

            lastSelectedFieldElement = newFieldElement;
            lastSelectedIsAlreadySelectedFieldElement = null;
            if (SelectionUpdatedEvent != null)
            {
                SelectionUpdatedEvent(currSelection);
            }
        }
        else
        {
            // Recorded even if the validator then rejects the element.
            lastSelectedFieldElement = newFieldElement;

            bool addElement = true;
            if (currValidateSelectionDelegate != null)
            {
                addElement = currValidateSelectionDelegate(currSelection, newFieldElement);
            }

            if (addElement)
            {
                currSelection.Add(newFieldElement);
                if (SelectionUpdatedEvent != null)
                {
                    SelectionUpdatedEvent(currSelection);
                }
            }
        }
    }

    /// <summary>
    /// Mouse-drag version of the path update, called only for an element other than
    /// lastSelectedFieldElement. It adds neighbouring elements and trims back to earlier ones after
    /// the hover delay.
    /// </summary>
    private void ProcessSelectedFieldElement(FieldElement newFieldElement)
    {
        int selectionCount = currSelection.Count;

        // Search for an already selected FieldElement in current selection
        int idx = -1;
        for (int i = selectionCount - 1; idx == -1 && i >= 0; --i)
        {
            if (currSelection[i] == newFieldElement)
            {
                idx = i;
            }
        }

        // If the new element is already part of the selection, we need to remove
        // all path segments from idx+1 onwards
        if (idx != -1)
        {
            // If this the first time hovering over this particular FieldElement, store it
            // and start the timer to make sure we don't remove it right away. This allows to
            // avoid "flashing" (removing/re-adding path segment) if mouse hovers above an
            // existing segment for just a few ms
            if (lastSelectedIsAlreadySelectedFieldElement != newFieldElement)
            {
                alreadySelectedStartTime = Time.time;
                // lastSelectedFieldElement is left unchanged here, so later move events over this
                // element still reach this method and can pass the timer check.
                lastSelectedIsAlreadySelectedFieldElement = newFieldElement;
                return;
            }

            // When the mouse hovers over the same segment, wait till the ALREADY_SELECTED_TIMEOUT
            // Has passed before removing the selection. We don't want to remove it as soon as the
            // mouse enters the segment, we want to make sure it's intentional
            if (Time.time > alreadySelectedStartTime + ALREADY_SELECTED_TIMEOUT)
            {
                // The trim happens on the first move event after the timeout, not on a timer; with
                // no pointer movement nothing changes.
                currSelection.RemoveRange(idx + 1, selectionCount - (idx + 1));

                lastSelectedFieldElement = newFieldElement;
                lastSelectedIsAlreadySelectedFieldElement = null;
                if (SelectionUpdatedEvent != null)
                {
                    SelectionUpdatedEvent(currSelection);
                }
            }
        }
        else
        {
            // Set before the adjacency check, so a rejected element is skipped until the pointer
            // leaves it and comes back.
            lastSelectedFieldElement = newFieldElement;

            // Check whether the new element is adjacent to the currently selected element
            FieldElement lastFE = currSelection[selectionCount - 1];
            // Row and column may each differ by at most 1, so diagonal steps count. From (col 3,
            // row 4), (4,5) is accepted and (5,4) is rejected.
            if (Mathf.Abs(newFieldElement.FieldElementCol - lastFE.FieldElementCol) > 1 || Mathf.Abs(newFieldElement.FieldElementRow - lastFE.FieldElementRow) > 1)
            {
                return;
            }

            bool addElement = true;
            if (currValidateSelectionDelegate != null)
            {
                addElement = currValidateSelectionDelegate(currSelection, newFieldElement);
            }

            if (addElement)
            {
                currSelection.Add(newFieldElement);
                if (SelectionUpdatedEvent != null)
                {
                    SelectionUpdatedEvent(currSelection);
                }
            }
        }
    }

    /// <summary>
    /// Prepares a new selection: it stores a first callback, replaces the validator, and empties
    /// the list while publishing it. The path itself begins only on a mouse press on the character
    /// or through gamepad calls.
    /// </summary>
    public void GetSelection(SelectionAcquiredCallback selectionAcquiredCallback, ValidateNewSelection validateSelectionDelegate = null)
    {
        // If this is the primary GetSelection, then we need to make sure the selectionFinishedCallback gets called
        // so make it sticky
        if (currSelectionAcquiredCallback == null && selectionAcquiredCallback != null)
        {
            currSelectionAcquiredCallback = selectionAcquiredCallback;
        }

        if (selectionAcquiredCallback == null)
        {
            Debug.Log("xxx selectionAcquiredCallback is null.");
        }

        // The callback may already have been stored above even when this early return is taken.
        if (selectionInProgress)
        {
            // Selection has already started, so just cancel this GetSelection.
            return;
        }

        currValidateSelectionDelegate = validateSelectionDelegate;
        if (currSelection == null)
        {
            currSelection = new List<FieldElement>();
        }
        else
        {
            currSelection.Clear();
        }
        if (SelectionUpdatedEvent != null)
        {
            SelectionUpdatedEvent(currSelection);
        }

        selectionInProgress = false;
    }

    /// <summary>
    /// Empties the list and fires Updated, Ended and the callback with the empty list. If the list
    /// was still null, it only creates it and fires nothing.
    /// </summary>
    public void ClearSelection()
    {
        if (currSelection != null)
        {
            currSelection.Clear();
            selectionInProgress = false;
            if (SelectionUpdatedEvent != null)
            {
                SelectionUpdatedEvent(currSelection);
            }
            if (SelectionEndedEvent != null)
            {
                SelectionEndedEvent(currSelection);
            }
            if (currSelectionAcquiredCallback != null)
            {
                currSelectionAcquiredCallback(currSelection);
            }
        }
        else
        {
            // Safety initialization
            currSelection = new List<FieldElement>();
        }
    }

    // Call this when we need to forcefully clear the selection and end. Most likely from application mouse ups
    public void ClearSelectionIfSafe()
    {
        // Don't process this event if using the Gamepad
        if (inputTrackerRef.inputMode == InputMode.GAMEPAD)
        {
            return;
        }

        if (activeState == ActiveState.ClickingAndDraging && selectionInProgress)
        {
            selectionInProgress = false;
            currSelection.Clear();
            if (SelectionUpdatedEvent != null)
            {
                SelectionUpdatedEvent(currSelection);
            }
            if (SelectionEndedEvent != null)
            {
                SelectionEndedEvent(currSelection);
            }
            if (currSelectionAcquiredCallback != null)
            {
                currSelectionAcquiredCallback(currSelection);
            }
        }
    }

    // Here to prevent HandleMouseUp's to be re-processed again after a UI element disappears
    public void Pause()
    {
        paused = true;
    }

    public void UnPause()
    {
        paused = false;
        inputTrackerRef.RequireMouseUp();
    }

    /// <summary>
    /// Regaining focus cancels any mouse drag that was in progress.
    /// </summary>
    private void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            ClearSelectionIfSafe();
        }
    }

    /// <summary>
    /// -1 means no path size has been seen since the last mouse-up.
    /// </summary>
    int previousPathSize = -1;
    /// <summary>
    /// Plays a sound for each change in path length. Traced: -1→1 is silent, 0→1 is silent, 1→2
    /// plays PathDraw, 3→2 plays PathRemove, 2→1 plays PathClear, and 2→0 plays PathRemove.
    /// </summary>
    public void PlayPathSound(List<FieldElement> path)
    {
        if (path == null)
        {
            return;
        }

        int currPathSize = path.Count;

        // No change, nothing to do
        if (currPathSize == previousPathSize)
        {
            return;
        }

        if (currPathSize > previousPathSize && previousPathSize > 0)
        {
            MasterAudio.PlaySoundAndForget("PathDraw");
        }
        else if (currPathSize < previousPathSize)
        {
            if (currPathSize == 1)
            {
                MasterAudio.PlaySoundAndForget("PathClear");
            }
            else
            {
                MasterAudio.PlaySoundAndForget("PathRemove");
            }
        }

        previousPathSize = currPathSize;
    }

    /// <summary>
    /// Signature matches MouseUpEvent so it can subscribe directly; the arguments are unused.
    /// </summary>
    public void ResetPreviousPathSize(GameObject overObj, Vector3 mousePos)
    {
        previousPathSize = -1;
    }

    /// <summary>
    /// The only way besides a mouse press to mark a path as in progress, which
    /// HandleGamepadSelectionDone requires before it acts.
    /// </summary>
    public void SetSelectionInProgress(bool on)
    {
        selectionInProgress = on;
    }

    // --- GAMEPAD HANDLING ---------------------------------
    public void RetractLast()
    {
        if (currSelection != null && currSelection.Count > 1) // We need at least one FieldElement after the List is cleaned
        {
            FieldElement fe = currSelection[currSelection.Count - 1];
            // Passing the current tail with deletingFromButton removes it through the normal
            // update path, so events still fire.
            ProcessFieldElementGamepadInput(fe, true);

            fe = currSelection[currSelection.Count - 1];
            // Read after the removal, so the cursor lands on the element that is now last.
            GamepadInputManager.instance.currFieldElementGamepad = fe;
        }
    }

    /// <summary>
    /// Returns 0 while the list has not been created yet.
    /// </summary>
    public int GetSelectionLength()
    {
        if (currSelection != null)
        {
            return currSelection.Count;
        }
        else
        {
            return 0;
        }
    }
}
