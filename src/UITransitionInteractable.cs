/*
 * Switches every Button under this object to interactable on activation and not interactable on
 * deactivation, instantly, so it never holds up its parent's wait for transitions.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITransitionInteractable : UITransitionElement
{
    Button[] uiButton;

    internal override void Init( UITransition parent )
    {
        uiButton = GetComponentsInChildren<Button>();
    }

	internal override void Activate()
	{
		for( int i = 0; i < uiButton.Length; i++ )
		{
            uiButton[i].interactable = true;
		}
	}

	internal override void Deactivate()
	{
		for( int i = 0; i < uiButton.Length; i++ )
		{
			uiButton[i].interactable = false;
		}
	}
}
