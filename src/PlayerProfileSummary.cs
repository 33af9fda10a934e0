using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One profile in the title screen's profile picker: name, episode reached, money, last save and the
/// heroes met. Play switches to the profile; delete asks first, then removes it and its save.
/// </summary>
public class PlayerProfileSummary : MonoBehaviour
{
	public Text nameText;
	public Text chapterText;
	public Text moneyText;
	public Text dateText;
	public GameObject roseIcon;
	public GameObject wolfIcon;
	public GameObject docIcon;
	public GameObject sevenIcon;
	public GameObject selectedHighlight;
	public UIButtonSimple playButton;
	public UIButtonSimple deleteButton;
	public ButtonNavigationHelper navHelper;

	PlayerProfile profile;

	void Awake()
	{
		if (navHelper == null)
		{
			navHelper = GetComponent<ButtonNavigationHelper>();
		}
		if (playButton != null)
		{
			playButton.clickEvents += OnClickPlay;
		}
		if (deleteButton != null)
		{
			deleteButton.clickEvents += OnClickDelete;
		}
	}

	public void Populate(PlayerProfile playerProfile)
	{
		profile = playerProfile;
		SetText(nameText, profile.name);
		SetText(chapterText, profile.currentChapter);
		SetText(moneyText, profile.currentMoney.ToString());
		SetText(dateText, profile.saveDateTime);
		ShowIcon(roseIcon, PlayerType.Rose);
		ShowIcon(wolfIcon, PlayerType.Wolf);
		ShowIcon(docIcon, PlayerType.Doc);
		ShowIcon(sevenIcon, PlayerType.Seven);
	}

	// Gamepad highlight.
	public void Select(bool selected)
	{
		if (selectedHighlight != null)
		{
			selectedHighlight.SetActive(selected);
		}
		if (playButton != null)
		{
			playButton.Hover(selected);
		}
	}

	public void OnClickPlay()
	{
		UIPlayerProfile.instance.UseProfile(profile.profileID);
	}

	// The picker gets the gamepad back once the question is answered.
	public void OnClickDelete()
	{
		UIPlayerProfile picker = UIPlayerProfile.instance;
		picker.LoseGamepadFocus();
		System.Action delete = () =>
		{
			picker.DeleteProfile(profile.profileID, this);
			picker.TakeGamepadFocus();
		};
		if (UITransitionTitleConfirmationDialog.instance == null)
		{
			delete();
			return;
		}
		UITransitionTitleConfirmationDialog.instance.Activate(I2.Loc.ScriptLocalization.Start_DeleteConfirm.DeleteAllSaveData, delete, picker.TakeGamepadFocus);
	}

	static void SetText(Text text, string value)
	{
		if (text != null)
		{
			text.text = value;
		}
	}

	void ShowIcon(GameObject icon, PlayerType player)
	{
		if (icon != null)
		{
			icon.SetActive(profile.unlockedCharacters != null && profile.unlockedCharacters.Contains(player));
		}
	}
}
