using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The crafted gems the player holds, one UIItem row each. For weapon sockets it works on a copy of the save's gem
/// counts that the weapon screen changes as gems go in and out and saves with SaveWithCraftedItems; for the gem
/// meltdown it lists the saved counts and hands clicks to the refund screen.
/// </summary>
public class UIItemInventory : UITransition
{
	static UIItemInventory pInstance;
	public static UIItemInventory instance
	{
		get
		{
			if (pInstance == null)
			{
				pInstance = FindObjectOfType<UIItemInventory>();
			}
			return pInstance;
		}
	}

	void OnDisable()
	{
		pInstance = null;
	}

	// The first row; more rows are copies of it under the same parent.
	public UIItem itemTemplate;
	public UIButtonSimple closeButton;
	// Dimmed while a meltdown confirmation is up.
	public CanvasGroup screenFade;
	public float fadedAlpha = 0.35f;
	public float fadeTime = 0.25f;
	public float itemRevealDelay = 0.05f;
	// The gem that flies from the inventory into a socket.
	public Image gemMoveImage;
	public TriggerStandard gemSwappedFX;

	List<UIItem> items = new List<UIItem>();
	int shownItems;
	int gamepadIndex;
	Dictionary<string, int> craftedItems;
	bool forGemMeltdown;
	bool inTutorial;
	Coroutine fadeRoutine;

	protected override void Awake()
	{
		itemTemplate.onClicked = ItemClicked;
		items.Add(itemTemplate);
		if (closeButton)
		{
			closeButton.clickEvents += CloseClicked;
		}
		if (gemMoveImage)
		{
			gemMoveImage.enabled = false;
		}
		base.Awake();
	}

	public void GetCraftedItems()
	{
		craftedItems = SaveControl.instance.GetCraftedItemsInInventory();
	}

	public void SaveWithCraftedItems()
	{
		if (craftedItems != null)
		{
			SaveControl.instance.SaveCraftedItems(craftedItems);
		}
	}

	public int GetItemQuantity(string itemID)
	{
		int amount;
		return craftedItems != null && craftedItems.TryGetValue(itemID, out amount) ? amount : 0;
	}

	public void IncrementCraftedItem(string itemID)
	{
		if (craftedItems == null)
		{
			GetCraftedItems();
		}
		craftedItems[itemID] = GetItemQuantity(itemID) + 1;
	}

	public void RemoveCraftedItem(string itemID)
	{
		int amount = GetItemQuantity(itemID);
		if (amount > 0)
		{
			craftedItems[itemID] = amount - 1;
		}
	}

	// The row of a gem with its count brought up to date; a gem not listed yet gets its row.
	public UIItem GetUIItemFor(string itemID)
	{
		UIItem item = FindItem(itemID);
		if (item == null)
		{
			BuildItems();
			item = FindItem(itemID);
		}
		if (item)
		{
			item.SetContent(itemID, 0f, GetItemQuantity(itemID));
		}
		return item;
	}

	UIItem FindItem(string itemID)
	{
		for (int i = 0; i < shownItems; i++)
		{
			if (items[i].itemRef && items[i].itemRef.gameObject.name == itemID)
			{
				return items[i];
			}
		}
		return null;
	}

	public void ActivateForWeaponSockets()
	{
		OpenFor(false, false);
	}

	// The crafting tutorial's socket step: the player has to pick a gem, so there is no way out but a click on one.
	public void ActivateForGemsTutorial()
	{
		OpenFor(false, true);
	}

	public void ActivateForGemMeltdown()
	{
		GetCraftedItems();
		OpenFor(true, false);
	}

	void OpenFor(bool meltdown, bool tutorial)
	{
		forGemMeltdown = meltdown;
		inTutorial = tutorial;
		if (craftedItems == null)
		{
			GetCraftedItems();
		}
		if (closeButton)
		{
			closeButton.gameObject.SetActive(!tutorial);
		}
		SetScreenFaded(false, true);
		BuildItems();
		base.Activate();
		gamepadIndex = 0;
		TakeGamepadFocus();
	}

	// Rebuilds the rows from the saved counts (after a meltdown removed a gem).
	public void Populate()
	{
		GetCraftedItems();
		BuildItems();
		SelectItem(gamepadIndex);
	}

	public override void Deactivate()
	{
		LoseGamepadFocus();
		base.Deactivate();
	}

	// Every gem held, in name order; gems at zero stay listed, dimmed.
	void BuildItems()
	{
		List<string> ids = new List<string>(craftedItems.Keys);
		ids.Sort(System.StringComparer.Ordinal);
		bool added = false;
		while (items.Count < ids.Count)
		{
			UIItem item = Instantiate(itemTemplate, itemTemplate.transform.parent);
			item.onClicked = ItemClicked;
			items.Add(item);
			added = true;
		}
		if (added)
		{
			RebuildRenderReferences();
		}
		for (int i = 0; i < items.Count; i++)
		{
			items[i].gameObject.SetActive(i < ids.Count);
			if (i < ids.Count)
			{
				items[i].SetContent(ids[i], i * itemRevealDelay, craftedItems[ids[i]]);
			}
		}
		shownItems = ids.Count;
	}

	void ItemClicked(UIItem item)
	{
		if (screenFade && !screenFade.interactable)
		{
			return;
		}
		if (forGemMeltdown)
		{
			UITransitionGemRefund.instance.UIItemClickedForGemMeltdown(item);
		}
		else
		{
			UIWeaponInfo.instance.UIItemClicked(item);
		}
	}

	// Sockets: back to the weapon. Meltdown: the refund screen closes and the refinery comes back.
	void CloseClicked()
	{
		if (!isActivated || inTutorial || (screenFade && !screenFade.interactable))
		{
			return;
		}
		if (forGemMeltdown)
		{
			UITransitionGemRefund.instance.Deactivate();
			UIGemCrafting2.instance.ActivateFromReclaim();
		}
		else
		{
			UIWeaponInfo.instance.LeaveGemsMode();
		}
	}

	public void FadeScreenAndDisable()
	{
		LoseGamepadFocus();
		SetScreenFaded(true, false);
	}

	public void UnFadeScreenAndEnable()
	{
		SetScreenFaded(false, false);
		TakeGamepadFocus();
	}

	void SetScreenFaded(bool faded, bool instant)
	{
		if (!screenFade)
		{
			return;
		}
		screenFade.interactable = !faded;
		screenFade.blocksRaycasts = !faded;
		if (fadeRoutine != null)
		{
			StopCoroutine(fadeRoutine);
		}
		fadeRoutine = null;
		if (instant)
		{
			screenFade.alpha = faded ? fadedAlpha : 1f;
		}
		else
		{
			fadeRoutine = StartCoroutine(FadeRoutine(faded ? fadedAlpha : 1f));
		}
	}

	IEnumerator FadeRoutine(float target)
	{
		float start = screenFade.alpha;
		float timer = 0f;
		float t = 0f;
		while (t < 1f)
		{
			timer += Time.unscaledDeltaTime;
			t = fadeTime > 0f ? Mathf.Clamp01(timer / fadeTime) : 1f;
			screenFade.alpha = Mathf.Lerp(start, target, t);
			yield return null;
		}
	}

	// A gem icon flies from the inventory to a socket; swapped marks a socket whose old gem was replaced.
	public void DoGemMoveEffect(Sprite icon, Vector3 from, Vector3 to, float time, bool swapped)
	{
		if (gemMoveImage)
		{
			StartCoroutine(GemMoveRoutine(icon, from, to, time, swapped));
		}
	}

	IEnumerator GemMoveRoutine(Sprite icon, Vector3 from, Vector3 to, float time, bool swapped)
	{
		gemMoveImage.sprite = icon;
		float timer = 0f;
		float t = 0f;
		while (t < 1f)
		{
			timer += Time.unscaledDeltaTime;
			t = time > 0f ? Mathf.Clamp01(timer / time) : 1f;
			gemMoveImage.enabled = true;
			gemMoveImage.transform.position = Vector3.Lerp(from, to, EaseHelper.GetTweenValue(0f, 1f, t, EaseHelper.EaseType.easeInOutCirc));
			yield return null;
		}
		gemMoveImage.enabled = false;
		if (swapped && gemSwappedFX)
		{
			gemSwappedFX.transform.position = to;
			gemSwappedFX.Activate();
		}
	}

	public override void TakeGamepadFocus()
	{
		LoseGamepadFocus();
		GamepadInputManagerMap.instance.leftEvent += KeyPrevious;
		GamepadInputManagerMap.instance.upEvent += KeyPrevious;
		GamepadInputManagerMap.instance.rightEvent += KeyNext;
		GamepadInputManagerMap.instance.downEvent += KeyNext;
		GamepadInputManagerMap.instance.submitEvent += KeySubmit;
		GamepadInputManagerMap.instance.cancelEvent += CloseClicked;
		SelectItem(gamepadIndex);
	}

	public override void LoseGamepadFocus()
	{
		GamepadInputManagerMap.instance.leftEvent -= KeyPrevious;
		GamepadInputManagerMap.instance.upEvent -= KeyPrevious;
		GamepadInputManagerMap.instance.rightEvent -= KeyNext;
		GamepadInputManagerMap.instance.downEvent -= KeyNext;
		GamepadInputManagerMap.instance.submitEvent -= KeySubmit;
		GamepadInputManagerMap.instance.cancelEvent -= CloseClicked;
	}

	void SelectItem(int index)
	{
		SelectRow(ref gamepadIndex, index, shownItems, (i, selected) => items[i].SetSelected(selected));
	}

	// Moves a list's gamepad selection to index, kept within the shown rows; a row shows it only while the gamepad is in
	// use. UIWeaponShop selects its rows so too.
	internal static void SelectRow(ref int gamepadIndex, int index, int shownRows, System.Action<int, bool> setSelected)
	{
		gamepadIndex = Mathf.Clamp(index, 0, Mathf.Max(shownRows - 1, 0));
		bool show = GamepadInputManagerMap.instance.gamepadInputEnabled;
		for (int i = 0; i < shownRows; i++)
		{
			setSelected(i, show && i == gamepadIndex);
		}
	}

	void KeyPrevious()
	{
		SelectItem(gamepadIndex - 1);
	}

	void KeyNext()
	{
		SelectItem(gamepadIndex + 1);
	}

	void KeySubmit()
	{
		if (gamepadIndex < shownItems)
		{
			items[gamepadIndex].Click();
		}
	}
}
