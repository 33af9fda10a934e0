using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Result card after refining: the crafted gem's icon, name and description. OK (or submit on a pad) closes it and the
/// refinery shows the new counts.
/// </summary>
public class UIGemCraftingResult2 : UITransition
{
	static UIGemCraftingResult2 pInstance;
	public static UIGemCraftingResult2 instance
	{
		get
		{
			if (pInstance == null)
			{
				pInstance = FindObjectOfType<UIGemCraftingResult2>();
			}
			return pInstance;
		}
	}

	void OnDisable()
	{
		pInstance = null;
	}

	public Image gemIcon;
	public Text gemNameLabel;
	public Text gemDescriptionLabel;
	public UIButtonSimple okButton;

	protected override void Awake()
	{
		okButton.clickEvents += OkClicked;
		base.Awake();
	}

	public void ShowCraftingResult(Recipe recipe)
	{
		if (gemIcon)
		{
			gemIcon.sprite = recipe.icon;
		}
		if (gemNameLabel)
		{
			gemNameLabel.text = recipe.recipeName;
		}
		if (gemDescriptionLabel)
		{
			gemDescriptionLabel.text = recipe.recipeDescription;
		}
		UIGemCrafting2.instance.LoseGamepadFocus();
		base.Activate();
		TakeGamepadFocus();
	}

	void OkClicked()
	{
		if (!isActivated)
		{
			return;
		}
		LoseGamepadFocus();
		Deactivate();
		UIGemCrafting2.instance.RefreshMenu();
		if (UIGemCrafting2.instance.isActivated)
		{
			UIGemCrafting2.instance.TakeGamepadFocus();
		}
	}

	// Goes through the button's events, so whoever listens to the OK button (the crafting tutorial) hears it too.
	void KeySubmit()
	{
		if (okButton.clickEvents != null)
		{
			okButton.clickEvents();
		}
	}

	public override void TakeGamepadFocus()
	{
		LoseGamepadFocus();
		GamepadInputManagerMap.instance.submitEvent += KeySubmit;
	}

	public override void LoseGamepadFocus()
	{
		GamepadInputManagerMap.instance.submitEvent -= KeySubmit;
	}
}
