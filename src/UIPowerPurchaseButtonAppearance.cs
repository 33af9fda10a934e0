/*
 * Sets a purchase button's sprite, hover colour, label and interactability from a state, or shows
 * which stat and value are required. SetState clears the stat requirement text in every case;
 * SetStateStatsNotMet fills it with coloured rich text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPowerPurchaseButtonAppearance : MonoBehaviour
{
	public Color colorPurchase;
	public Color colorEquip;

	public Text buttonText;
	public Text statReqsText; // Specific to the episode logic
	
	public UIButtonSimpleTintSwap uiButtonTintSwap;
	
	public Sprite buttonPurchase;
	public Sprite buttonEquip;
	
	public enum State
	{
		Purchase,
		CanEquip,
		IsEquipped,
		UnknownCharacter,
		TooExpensive,
		NeedsRequiredStat
	}
	
	public void SetState(State state)
	{
		switch(state)
		{
		case State.Purchase:
			// Only Purchase and CanEquip change the base sprite and hover colour; the other states
			// keep whatever was set before.
			uiButtonTintSwap.interactable = true;
			uiButtonTintSwap.SetBaseSprite(buttonPurchase);
			uiButtonTintSwap.rollColor = colorPurchase;
			
			buttonText.text = I2.Loc.ScriptLocalization.UI.Purchase.ToUpper();
			break;
		case State.CanEquip:
			uiButtonTintSwap.interactable = true;
			uiButtonTintSwap.SetBaseSprite(buttonEquip);
			uiButtonTintSwap.rollColor = colorPurchase;
			
			buttonText.text = I2.Loc.ScriptLocalization.UI.Equip.ToUpper();
			break;
		case State.IsEquipped:
			uiButtonTintSwap.interactable = false;
			
			buttonText.text = I2.Loc.ScriptLocalization.UI.Equipped.ToUpper();
			break;
		case State.UnknownCharacter:
			uiButtonTintSwap.interactable = false;
			
			buttonText.text = "-";
			break;
		case State.TooExpensive:
			uiButtonTintSwap.interactable = false;
			
			buttonText.text = I2.Loc.ScriptLocalization.UI.NeedCredits.ToUpper();
			break;
		}

		if (statReqsText)
		{
			statReqsText.text = "";
		}
	}
	
	public void SetStateStatsNotMet(CharacterStat stat, int requiredValue)
	{
		uiButtonTintSwap.interactable = false;
		
		buttonText.text = "";
		
		string statStr = "";
		SpecialPower.SpecialType specialType;
		// The stat picks a special type only to colour its name; any stat not listed falls through
		// to Will.
		if (stat == CharacterStat.Strength) specialType = SpecialPower.SpecialType.Melee;
		else if (stat == CharacterStat.Agility) specialType = SpecialPower.SpecialType.Ranged;
		else if (stat == CharacterStat.Vitality) specialType = SpecialPower.SpecialType.Health;
		else specialType = SpecialPower.SpecialType.Will;

		string statTitle = CharacterStat_Text.GetStatName(stat).ToUpper();
		statStr+="<color=#" + TTEColors.instance.GetSpecialColorHex(specialType) + ">";
		statStr+=statTitle;
		statStr+="</color>";

		if (statReqsText)
		{
			statReqsText.enabled = true;
			// Builds rich text such as a white localized need label, the stat name in its power
			// colour, then the value in white, for example ending in " 12" for a requirement of
			// 12.
			statReqsText.text = "<color=white>" + I2.Loc.ScriptLocalization.UI.Need.ToUpper() + " </color>" + statStr + "<color=white> " + requiredValue.ToString() + "</color>";	
		}
		else
		{
			Debug.LogWarning("UIPowerPurchaseButtonAppearance set to Stats mode but has no statReqsText component!");
		}
		
	}
}
