/*
 * Opens the options UI unless disable is set. When the active character is a PlayerStateControl,
 * it first clears that player's selection through its selection control.
 */
using UnityEngine;

/// <summary>
/// UIM, A gear that should have appeared in the corner of the battle UI.
/// </summary>
public class UIOpenOptions : UITransitionTween
{
	#region Singleton
    private static UIOpenOptions pInstance;
    public static UIOpenOptions instance
    {
		get
		{
			if (pInstance)
			{
				return pInstance;
			}
			pInstance = FindObjectOfType<UIOpenOptions>();
			return pInstance;
		}
	}

	private void OnDisable()
	{
        pInstance = null;
	}
	#endregion

    public bool disable;
	
    public UIButtonSimple uiButtonSimple;

	internal override void Activate()
	{
        if (!disable)
        {
            // The as cast yields null for any other character type, which skips the clearing but
            // still activates.
            PlayerStateControl player = MasterControl.instance.currCharacter as PlayerStateControl;
            if(player != null)
            {
                player.selectionControlRef.ClearSelectionIfSafe();
            }
			base.Activate();
        }
    }

	public bool pointerInButton
	{
		get
		{
			return uiButtonSimple.pointerInsideRaw;
		}
	}
}
