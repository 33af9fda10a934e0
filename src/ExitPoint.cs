/*
 * Exit tile marker that switches its floor material and unlock effect between locked and unlocked
 * states, and can be hidden or shown. It starts hidden. Only unlocking with a non-empty message
 * sets the turn-begin message and plays the unlock sound.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using I2.Loc;

public class ExitPoint : FieldElementObject
{
	public MeshRenderer floorRenderer;
	public Material lockedMaterial;
	public Material unlockedMaterial;

	public TriggerStandard unlockEffect;

	public Material defaultMaterial;
	private bool locked;

	private void Start()
	{
		Hide();
	}

	public void Lock()
	{
		locked = true;
		floorRenderer.material = lockedMaterial;
		unlockEffect.Deactivate();
	}

	public void Unlock(string message = "")
	{
		locked = false;
        floorRenderer.material = unlockedMaterial;
        unlockEffect.Activate();
		if (!string.IsNullOrEmpty(message))
		{
			MasterControl.instance.SetTurnBeginMessage(message);
			MasterAudio.PlaySoundAndForget("Exit Unlocked");
		}
	}

	public bool IsLocked()
	{
		return locked;
	}
		
	public void Hide()
	{
		if (floorRenderer)
		{
		    floorRenderer.enabled = false;
		}
	    
		// Only an unlocked exit has a running effect to stop or restore here; Lock has already
		// stopped it for a locked one.
		if (!locked)
		{
			unlockEffect.Deactivate();
		}
	}
	
	public void Show()
	{
		if (floorRenderer)
		{
		    floorRenderer.enabled = true;
		}				
		
		if (!locked)
		{
			unlockEffect.Activate();
		}
	}
}
