/*
 * Asks whether to reset the current character's perks in exchange for justice coins. Activate
 * fills in the message, then shows either the confirm group or the not-enough-coins group and
 * records which one in playerCanAfford. The gamepad submit and cancel keys map to Yes and No or to
 * OK based on that flag. Yes spends the coins, respecs the character, reinitialises that
 * character's perk panel and passes the optional callback on to UIResetPerksDone.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class UIResetPerks : UITransition {

	public const int justiceCoinsRequired = 5;

	static UIResetPerks pInstance;
	
	public Text infoText;
	public Text needMoreTalentsText;
	public GameObject resetGroup;
	public GameObject notEnoughJusticeGroup;
	
	public UIButtonSimpleTintSwap buttonOK;
	public UIButtonSimpleTintSwap buttonNo;
	public UIButtonSimpleTintSwap buttonYes;
	
	public static UIResetPerks instance {
		get {
			if(pInstance == null)
			{
				pInstance = FindObjectOfType<UIResetPerks>();	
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
		buttonYes.clickEvents += ClickedYes;
		buttonNo.clickEvents += ClickedNo;
		
		notEnoughJusticeGroup.gameObject.SetActive(false);
		resetGroup.gameObject.SetActive(false);
	}
	
	public override void Deactivate ()
	{
		notEnoughJusticeGroup.gameObject.SetActive(false);
		resetGroup.gameObject.SetActive(false);

		LoseGamepadFocus();

		base.Deactivate ();
	}
	
	/// <summary>
	/// Stored by Activate and passed to UIResetPerksDone only when the reset goes ahead; calling
	/// Activate with no argument clears it.
	/// </summary>
	System.Action callback;

	internal override void Activate ()
	{
		//remove callback
		Activate(null);
	}

	internal void Activate (System.Action callbackOnReset)
	{	
		callback = callbackOnReset;

		PlayerType type = UITransitionCharacterSwitcher.instance.currentPlayerType;
		int currentCoins = SaveControl.instance.GetJusticeCoins (type);
		
		string message = "";

		string playerName = PlayerTypeText.GetPlayerName(type);
		// Rose and Seven get the female wording. "@num" becomes 5 and "@player" becomes the
		// character's name.
		if(type == PlayerType.Rose || type == PlayerType.Seven)
		{
			message += ScriptLocalization.Perk.ResetMessageFemale;
		}
		else {
			message += ScriptLocalization.Perk.ResetMessageMale;
		}
		message = message.Replace("@num", (5).ToString());
		message = message.Replace("@player", playerName);
		
		infoText.text = message;
		
		// For example, with 3 coins the not-enough group shows, "@" in its message becomes the
		// name and "#" becomes 3.
		if (currentCoins < 5)
		{
			resetGroup.gameObject.SetActive(false);
			notEnoughJusticeGroup.gameObject.SetActive(true);
			
			string notEnoughMessage = ScriptLocalization.Perk.PlayerHasXTokens;
			notEnoughMessage = notEnoughMessage.Replace("@", playerName);
			notEnoughMessage = notEnoughMessage.Replace("#", currentCoins.ToString());
			needMoreTalentsText.text = notEnoughMessage;
			
			playerCanAfford = false;
		}
		else
		{
			resetGroup.gameObject.SetActive(true);
			notEnoughJusticeGroup.gameObject.SetActive(false);
			playerCanAfford = true;
		}

		TakeGamepadFocus();
		base.Activate();
	}
	
	private void ClickedOK()
	{
		// Ignores input unless the dialog is active, so a stray click or key press after closing
		// does nothing.
		if (isActivated)
		{
			Deactivate();
			UITransitionPerks.instance.TakeGamepadFocus();
			UITransitionCharacterSwitcher.instance.TakeGamepadFocus();
		}
	}
	
	private void ClickedYes()
	{
		if (isActivated)
		{
			PlayerType type = UITransitionCharacterSwitcher.instance.currentPlayerType;
			
			// cost of coins, -5
			SaveControl.instance.AddJusticeCoins(type, -5, 1000);
			
			// respec + remove talent points
			SaveControl.instance.RespecCharacter(type, true);
			
			// respec talent screen
			UITransitionPerks perkScreen = FindObjectOfType<UITransitionPerks>();
			// Reinitialises only the perk panel that matches the type; a type outside these four
			// still gets UpdateCharacterDetails.
			if(type == PlayerType.Rose)
			{
				perkScreen.rosePerks.Init();
			}
			else if (type == PlayerType.Wolf)
			{
				perkScreen.wolfPerks.Init();
			}
			else if (type == PlayerType.Doc)
			{
				perkScreen.docPerks.Init();
			}
			else if (type == PlayerType.Seven)
			{
				perkScreen.sevenPerks.Init();
			}
			
			perkScreen.UpdateCharacterDetails(type);
			
			// Deactivating first releases this dialog's gamepad handlers before the done screen
			// takes focus.
			Deactivate();
			UIResetPerksDone.instance.Activate(this.callback);
		}
	}
	
	private void ClickedNo()
	{
		if (isActivated)
		{
			Deactivate();
			UITransitionPerks.instance.TakeGamepadFocus();
		}
	}

	/// <summary>
	/// Removes both handlers before adding them, so repeated activation never double-subscribes.
	/// </summary>
	public override void TakeGamepadFocus ()
	{
		LoseGamepadFocus();

		GamepadInputManagerMap.instance.submitEvent += KeySubmit;
		GamepadInputManagerMap.instance.cancelEvent += KeyCancel;
	}

	public override void LoseGamepadFocus()
	{
		GamepadInputManagerMap.instance.submitEvent -= KeySubmit;
		GamepadInputManagerMap.instance.cancelEvent -= KeyCancel;
	}

	/// <summary>
	/// Set by Activate so that the gamepad keys act on whichever button group is showing.
	/// </summary>
	bool playerCanAfford = false;
	public void KeySubmit()
	{
		if(playerCanAfford)
		{
			ClickedYes();
		}
		else 
		{
			ClickedOK();
		}
	}

	public void KeyCancel()
	{
		if(playerCanAfford)
		{
			ClickedNo();
		}
		else 
		{
			ClickedOK();
		}
	}
}
