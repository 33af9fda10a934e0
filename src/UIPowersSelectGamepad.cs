/*
 * Lets a gamepad move a highlight across a list of power buttons and press one of them. While the
 * transition is active, LateUpdate reads the horizontal stick each frame and steps left or right
 * with wraparound, deactivates on cancel, or clicks on submit. Each step moves animRoot onto the
 * chosen button's position. Activate and Deactivate both pass the current player character to the
 * gamepad input manager's TurnBegins. The static instance points at this component while it is
 * enabled and is cleared when it is disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPowersSelectGamepad : UITransition {

    public static UIPowersSelectGamepad instance;

    public List<UIButtonSimpleAnim> powerButtons;
    public GameObject animRoot;

    private int currentIndex;
    /// <summary>
    /// Seconds left before another stick step is accepted. Previous and Next set it to 0.2 and
    /// LateUpdate counts it down, so holding the stick moves about five steps per second.
    /// </summary>
    private float inputTimeout;

    private void OnEnable()
    {
        UIPowersSelectGamepad.instance = this;
    }

    private void OnDisable()
    {
        UIPowersSelectGamepad.instance = null;
    }

    protected override void Awake()
    {
        base.Awake();

        UIPowersSelectGamepad.instance = this;
        currentIndex = 0;
    }

    internal override void Activate()
    {
        base.Activate();

        CharacterStateControl csc = MasterControl.instance.currCharacter;
        if (csc is PlayerStateControl)
        {
            PlayerStateControl psc = (PlayerStateControl)csc as PlayerStateControl;
            GamepadInputManager.instance.TurnBegins(psc);
            psc.selectionControlRef.SetSelectionInProgress(false);
        }

        Debug.Log("powers  activate");

        RefreshPosition();
    }

    void LateUpdate() {
        if (!isActivated) return;

        float inputX = Input.GetAxis("Joystick Horizontal");

        if (inputTimeout > 0)
            inputTimeout -= Time.deltaTime;

        // The stick takes precedence: while it is pushed past 0.5 either way, cancel and submit
        // presses in that frame are not checked.
        if (inputX < -0.5f)
        {
            Previous();
        }
        else if (inputX > 0.5f)
        {
            Next();
        }

        else if (RCInput.GetButtonDown_Cancel())
        {
            this.Deactivate();
        }
        else if (RCInput.GetButtonDown_Submit())
        {
            ClickPower();
        }
    }

    public override void Deactivate()
    {
        base.Deactivate();

        CharacterStateControl csc = MasterControl.instance.currCharacter;
        if (csc is PlayerStateControl)
        {
            PlayerStateControl psc = (PlayerStateControl)csc as PlayerStateControl;
            GamepadInputManager.instance.TurnBegins(psc);
        }
    }

    public void Previous()
    {
        if (inputTimeout > 0) return;

        inputTimeout = 0.2f;

        Debug.Log("powers previous");
        currentIndex--;
        if (currentIndex < 0)
        {
            // Wraps from the first button to the last; with three buttons, index 0 goes to 2.
            currentIndex = powerButtons.Count - 1;
        }
        RefreshPosition();

    }

    public void Next()
    {
        if (inputTimeout > 0) return;

        inputTimeout = 0.2f;

        Debug.Log("powers next");
        currentIndex++;
        if (currentIndex >= powerButtons.Count)
        {
            currentIndex = 0;
        }
        RefreshPosition();
    }

    private void RefreshPosition()
    {
        animRoot.transform.position = powerButtons[currentIndex].transform.position;
    }

    public void ClickPower()
    {
        // Deactivate runs before the button's click handlers, so the panel has closed and
        // TurnBegins has been called before the chosen power reacts.
        Deactivate();
        powerButtons[currentIndex].clickEvents();
    }

}
