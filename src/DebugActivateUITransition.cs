using UnityEngine;

//This is just a quick-n-dirty tool to check on the UI Transitions during design
public class DebugActivateUITransition : MonoBehaviour
{
    /// <summary>
    /// Holds the transition and keys used to test it; nothing here reads the keys.
    /// </summary>
    public UITransition uiTransition;
    public KeyCode activateTransitionKey = KeyCode.Q;
    public KeyCode deactivateTransitionKey = KeyCode.A;
}
