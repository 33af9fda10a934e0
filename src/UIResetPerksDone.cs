/*
 * Tells the player that the current character's talents were reset and waits for OK. ClickedOK
 * closes the screen, which hands gamepad focus back to the perks screen, and then runs the
 * callback passed along from UIResetPerks.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class UIResetPerksDone : UITransition {

	
	static UIResetPerksDone pInstance;
	
	public Text infoText;
	public UIButtonSimpleTintSwap buttonOK;
	
	public static UIResetPerksDone instance {
		get {
			if(pInstance == null)
			{
				pInstance = FindObjectOfType<UIResetPerksDone>();	
			}
			
			return pInstance;
		}
	}
	
	private void OnDisable()
	{
		pInstance = null;	
	}
	
	private void OnEnable()
	{
		pInstance = this;
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		buttonOK.clickEvents += ClickedOK;
	}
	
	public override void Deactivate ()
	{
		buttonOK.gameObject.SetActive(false);
		LoseGamepadFocus();
		
		UITransitionPerks.instance.TakeGamepadFocus();
		
		base.Deactivate();
	}
	
	System.Action callback;
	
	internal override void Activate ()
	{
		//remove callback
		Activate(null);
	}
	
	internal void Activate (System.Action callbackOnReset)
	{	
		TakeGamepadFocus();
		callback = callbackOnReset;

		string playerName = UITransitionCharacterSwitcher.GetPlayerNameFromType(UITransitionCharacterSwitcher.instance.currentPlayerType);
		// This line of text is put together here rather than coming from ScriptLocalization.
		string message = playerName + "'s talents have been reset.";
		
		
		infoText.text = message;
		
		buttonOK.gameObject.SetActive(true);
		
		base.Activate();
	}
	
	private void ClickedOK()
	{
		if (isActivated)
		{
			Deactivate();
			// The callback is cleared before it runs, so it fires at most once even if OK arrives
			// again.
			System.Action onReset = callback;
			callback = null;
			if (onReset != null)
			{
				onReset();
			}
		}
	}

	public override void TakeGamepadFocus ()
	{
		LoseGamepadFocus();

		// The submit key goes straight to ClickedOK, which the isActivated check guards.
		GamepadInputManagerMap.instance.submitEvent += ClickedOK;
	}

	public override void LoseGamepadFocus()
	{
		GamepadInputManagerMap.instance.submitEvent -= ClickedOK;
	}
}
