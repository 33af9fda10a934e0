/*
 * Shows a yes/no prompt pinned over a field element and records the answer in result for callers
 * to poll through IsWaitingForInput. ActivateOnFieldElement sets WAITING, positions and opens the
 * prompt, and disables the end-turn button. The buttons set YES or NO, and Deactivate re-enables
 * that button. result is not reset when the prompt closes, so it keeps the last answer until the
 * next activation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UIM, The yes/no popup that appears when you choose a location on the map if the rest of the round's starting locations have not yet been filled.
/// </summary>
public class UIMoveConfirm : UITransition
{
    #region Singleton
    private static UIMoveConfirm pInstance;
    public static UIMoveConfirm instance
    {
        get
        {
            if (pInstance == null)
            {
                pInstance = FindObjectOfType<UIMoveConfirm>();
            }
            return pInstance;
        }
    }

    private void OnEnable()
    {
        pInstance = this;
    }

    private void OnDisable()
    {
        pInstance = null;
    }
    #endregion

    public Vector3 offset;

    public UIButtonSimple buttonYes;
    public UIButtonSimple buttonNo;

    public MoveConfirmResult result;
    FieldElement targetFieldElement;

    public enum MoveConfirmResult {
        YES,
        NO,
        WAITING,
        INACTIVE
    }

    protected override void Awake()
    {
        base.Awake();

        result = MoveConfirmResult.INACTIVE;

        buttonYes.clickEvents += ClickYes;
        buttonNo.clickEvents += ClickNo;
    }

    public void ClickYes()
    {
        result = MoveConfirmResult.YES;
        Deactivate();
    }

    public void ClickNo()
    {
        result = MoveConfirmResult.NO;
        Deactivate();
    }

    // if we're still waiting for input
    public bool IsWaitingForInput()
    {
        return result == MoveConfirmResult.WAITING;
    }

    public void ActivateOnFieldElement(FieldElement fieldElement)
    {
        result = MoveConfirmResult.WAITING;
        SetPositionFromWorldPosition(fieldElement.GetLocator().position + offset);
        base.Activate();
        // targetFieldElement is set before KeepInPlace starts so the new loop captures it; an
        // older loop for a different element sees the mismatch and ends.
        targetFieldElement = fieldElement;
        StartCoroutine(KeepInPlace());

        UITransitionGame.instance.uiTurnList.DeactivateEndTurnButton();
    }

    // stay in the same place while we're waiting for input
    IEnumerator KeepInPlace()
    {
        FieldElement localTarget = targetFieldElement;

        // The loop also ends when the prompt closes or the element is destroyed, which Unity's
        // object truth test reports as false.
        while (isActivated == true && localTarget && localTarget == targetFieldElement)
        {
            SetPositionFromWorldPosition(localTarget.GetLocator().position + offset);
            yield return null;
        }
    }

    // core code between activating world or field location
    void SetPositionFromWorldPosition(Vector3 worldPosition)
    {
        Camera uiCamera = UIMaster.instance.uiCamera;
        Camera mainCamera = Camera.main;

        // The world point is projected to the main camera's viewport and back out through the UI
        // camera at the UI root's depth. An element at the screen centre gives viewport (0.5, 0.5)
        // and lands at the UI camera's centre.
        Vector3 targetViewPosition = new Vector3(0f, 0f, UIMaster.instance.rootTransform.localPosition.z);
        Vector3 viewPoint = mainCamera.WorldToViewportPoint(worldPosition);
        targetViewPosition.x = viewPoint.x;
        targetViewPosition.y = viewPoint.y;

        transform.position = uiCamera.ViewportToWorldPoint(targetViewPosition);
    }

    public override void Deactivate()
    {
        UITransitionGame.instance.uiTurnList.ActivateEndTurnButton(null);
        base.Deactivate();
    }
}
