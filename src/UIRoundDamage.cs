/*
 * Shows the attack strength of the player's current selection. After Activate it recalculates the
 * value every frame and rewrites the text only when the value changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRoundDamage : MonoBehaviour {

	public enum Role { Melee, Ranged };

	public Role role;

	public Text textElement;

	public int currentValue;

	private bool isActive = false;

	private PlayerStateControl playerControl;

    public void Activate(PlayerStateControl characterControl)
    {
        playerControl = characterControl;
        isActive = true;
        currentValue = CalculateValuePerRole();
        DisplayCurrentValue();
    }

	// Update is called once per frame
	void Update () {
		// Does nothing until Activate has supplied playerControl.
		if (!isActive) return;

		int calculatedValue = CalculateValuePerRole();

		if (calculatedValue != currentValue) {
			currentValue = calculatedValue;
			DisplayCurrentValue();
		}
	}

	void DisplayCurrentValue()
	{
		textElement.text = currentValue.ToString();
	}

	int CalculateValuePerRole()
	{
		return playerControl.CalculateCurrSelectionAttackStrength();
	}
}
