/*
 * Shows the round number and mission text for a set time. The banner is placed at the top or the
 * bottom of the screen, opposite the half where the first character in turn order stands. Awake
 * records both positions, and Activate picks one and starts DeactivateInSeconds. That countdown
 * uses unscaled time, so it keeps running while play is paused. A click ends it early, and the
 * callback runs before the panel deactivates.
 */
using System;
using System.Collections;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class UITransitionRoundCounter : UITransition
{
    static UITransitionRoundCounter pInstance;
    public float autoDeactivateTime;
    public Text roundText;
    public Text missionText;

    Vector3 positionTop;
    public Vector3 bottomOffset;
    Vector3 positionBottom;

    public static UITransitionRoundCounter instance
    {
        get
        {
            if (pInstance == null)
            {
                pInstance = GameObject.FindObjectOfType<UITransitionRoundCounter>();
            }
            return pInstance;
        }
    }

    void OnDisable()
    {
        pInstance = null;
    }

    /// <summary>
    /// Editor gizmo drawing the offset from the current position to the bottom position.
    /// </summary>
    void OnDrawGizmos()
    {
        Vector3 botT = transform.position;
        botT += bottomOffset;
        Gizmos.color = Color.cyan;

        Gizmos.DrawLine(transform.position, botT);
    }

    protected override void Awake()
    {
        base.Awake();
        // Both positions are captured once from the scene position in Awake, so later moves of
        // this transform only switch between these two.
        positionTop = transform.position;
        positionBottom = transform.position + bottomOffset;
    }

    internal void Activate(int rounds, string message, Action uiComplete)
    {
        // When the level disables game UI, nothing is shown and the callback runs at once; a null
        // callback is allowed.
        if (MasterControl.instance.currLevelControl.disableGameUI)
        {
            if (uiComplete != null) uiComplete();
        }
        else
        {
            Activate();

            // Check where to position
            if (MasterControl.instance.characterTurnList.Count > 0)
            {
                Vector3 utamaPos =
                    MasterControl.instance.characterTurnList[0].characterModelRef.transform.position;

                Vector3 utamaScreenPos = CameraControl.instance.gameCamera.WorldToViewportPoint(utamaPos);

                // Viewport y runs from 0 at the bottom to 1 at the top. For y 0.3, 0.7 > 0.3, so
                // the banner goes to the top; for y 0.8 it goes to the bottom, and exactly 0.5
                // also picks the bottom.
                if ((1 - utamaScreenPos.y) > utamaScreenPos.y)
                    transform.position = positionTop;
                else
                    transform.position = positionBottom;
            }

            string round = ScriptLocalization.UI.RoundX;
            // The "#" in the localized text becomes the round number; for example, round 3 fills
            // in "3".
            round = round.Replace("#", rounds.ToString());
            roundText.text = round;
            missionText.text = message;

            StartCoroutine(DeactivateInSeconds(uiComplete));
        }
    }

    IEnumerator DeactivateInSeconds(Action uiComplete)
    {
        // Counts down in unscaled seconds; for example, autoDeactivateTime 2 keeps the banner up
        // about two real seconds even at zero time scale.
        float unscaledTimer = autoDeactivateTime;
        while (unscaledTimer > 0)
        {
            unscaledTimer -= Time.unscaledDeltaTime;
            if (Input.GetMouseButtonDown(0)) unscaledTimer = 0;
            yield return null;
        }
        // The callback runs before Deactivate, so the caller continues while the banner
        // transitions off.
        if (uiComplete != null) uiComplete();
        Deactivate();
    }
}
