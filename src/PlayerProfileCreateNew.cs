using UnityEngine;

/// <summary>
/// The "create new profile" entry, kept last in the profile picker: asks for a name, then the picker
/// creates the profile and lists it.
/// </summary>
public class PlayerProfileCreateNew : MonoBehaviour
{
	public UIButtonSimple createNewButton;
	public ButtonNavigationHelper navHelper;

	void Awake()
	{
		if (navHelper == null)
		{
			navHelper = createNewButton.GetComponent<ButtonNavigationHelper>();
		}
		createNewButton.clickEvents += ClickCreateNew;
	}

	// The picker gets the gamepad back once the name box closes; an empty name creates nothing.
	public void ClickCreateNew()
	{
		UIPlayerProfile picker = UIPlayerProfile.instance;
		picker.LoseGamepadFocus();
		UITitleEnterTextBox.instance.Activate(I2.Loc.ScriptLocalization.Start_Profiles.CreateNew, () =>
		{
			picker.CreateNewProfile(UITitleEnterTextBox.instance.lastEnteredText.Trim());
			picker.TakeGamepadFocus();
		}, picker.TakeGamepadFocus);
	}
}
