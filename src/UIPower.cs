/*
 * Drives one power slot in a grid: its background sprite, tint, lock and new badges, equipped tick
 * and a staggered pop-in animation. SetContent stores the power data and type, refreshes the
 * sprite, then runs ShrinkSetContentGrow, which hides the slot, waits a delay based on index,
 * swaps the icon and grows it back. UpdateSprite picks one of ten sprites from the power type and
 * the selected flag, and tints it when purchased. Clicks are forwarded through onPowerClicked,
 * which a caller must assign.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UIPower : MonoBehaviour
{
	public Image background;
	public Image powerGraphic;
	public int index;
	
	public bool isSelected;
	public bool isPurchased;
	
	public GameObject tickGraphic; // Shows if it is equipped
	
	public Sprite spriteMelee;
	public Sprite spriteRanged;
	public Sprite spriteHeart;
	public Sprite spriteWill;
	public Sprite spriteClear;
	
	public Sprite spriteMeleeSelected;
	public Sprite spriteRangedSelected;
	public Sprite spriteHeartSelected;
	public Sprite spriteWillSelected;
	public Sprite spriteClearSelected;
	
	public UIButtonSimple button;
	
	public delegate void PowerClicked(UIPower power);
	internal PowerClicked onPowerClicked;
	
	[HideInInspector]
	public SpecialPower.SpecialType powertype;
	
	Vector3 originalScale;
	float originalAlpha;
	public SessionSettings.CachedSpecialPowerInformation powerRef;
	
	Color originalCol;
	public Color purchasedTint;
	
	public GameObject unlockedGroup;
	public GameObject lockedGroup;
	public GameObject newGroup;
	
	Graphic[] graphics;
	
	void Awake()
	{
        // Scale and colour are captured once here so Clear and the grow animation can restore
        // them.
        originalScale = transform.localScale;
		originalAlpha = background.color.a;
		originalCol = background.color;
		button.clickEvents += Clicked;
		
		// Includes graphics on inactive children, which SetRenderState then toggles together.
		graphics = GetComponentsInChildren<Graphic>();
		
		SetLockedState(false);
	}
	
	void SetRenderState(bool on, bool isEquippedPower)
	{
		tickGraphic.SetActive(isEquippedPower);
		for (int i=0; i<graphics.Length; ++i)
		{
			graphics[i].enabled = on;
		}
	}
	
	public void SetLockedState(bool isLocked)
	{
		if(unlockedGroup != null && lockedGroup != null)
		{
			if(isLocked)
			{
				unlockedGroup.SetActive(false);
				lockedGroup.SetActive(true);
			}
			else
			{
				unlockedGroup.SetActive(true);
				lockedGroup.SetActive(false);
			}
		}
	}
	
	public bool GetLockedState()
	{
		// activeInHierarchy also reads false when a parent is inactive, not only when
		// SetLockedState unlocked the slot.
		return lockedGroup.activeInHierarchy;
	}
	
	public void SetNewState(bool isNew)
	{
		if(newGroup != null)
		{
			newGroup.SetActive(isNew);
		}
	}
	
	public void Select(bool selected)
	{
		isSelected = selected;
		UpdateSprite();
	}
	
	public void Clicked()
	{
		// Throws if no handler was assigned; the new badge is cleared after the handler runs.
		onPowerClicked(this);
		SetNewState(false);
	}
	
	public IEnumerator ShrinkSetContentGrow(float delay, Sprite newSprite, bool isEquippedPower)
	{
		// Shrinks to 1% and hides all graphics, then waits in unscaled time so the animation still
		// plays while the game is paused.
		transform.localScale = originalScale * 0.01f;
		SetRenderState(false, isEquippedPower);
		// Delay
		while(delay > 0)
		{
			delay -= Time.unscaledDeltaTime;
			yield return null;
		}
		SetRenderState(true, isEquippedPower);
		
		float scaleTimer = 0;
		float scaleInterval = 0.15f;
		float t = 0;
		
		// Change sprite
		powerGraphic.sprite = newSprite;
		
		// Scale back
		t = 0;
		scaleTimer = 0;
		scaleInterval = 0.2f;
		// Grows over 0.2 s with an ease-out curve; at t = 0.5 the scale is already well past half
		// of the original.
		while (t < 1.0f)
		{
			scaleTimer += Time.unscaledDeltaTime;
			t = Mathf.Clamp(scaleTimer / scaleInterval, 0.0f, 1.0f);
			
			float scaleAmount = EaseHelper.GetTweenValue(0.0f, 1.0f, t, EaseHelper.EaseType.easeOutCirc, false);
			transform.localScale = Vector3.Lerp(originalScale * 0.01f, originalScale, scaleAmount); 
			
			yield return null;
		}
	}
	
	public void SetContent(SessionSettings.CachedSpecialPowerInformation a_powerRef, bool showEquippedTick)
	{
		powerRef = a_powerRef;
		
		powerGraphic.gameObject.SetActive(true);
		
		powertype = a_powerRef.powerType;
		UpdateSprite();
		
		// Staggers slots by index: index 0 waits 0.1 s, index 3 waits 0.2 s.
		StartCoroutine(ShrinkSetContentGrow(0.05f + index * 0.05f, a_powerRef.uiIcon, showEquippedTick));
	}
	
	public void UpdateSprite()
	{
		// Colours reset to white first so a slot that stops being purchased loses its tint.
		background.color = Color.white;
		powerGraphic.color = Color.white;
		
		if(isPurchased)
		{
			background.color = purchasedTint;
			powerGraphic.color = purchasedTint;
		}
		
		switch(powertype)
		{
		case SpecialPower.SpecialType.Health:
			if(isSelected)
			{
				background.sprite = spriteHeartSelected;
			}
			else
			{
				background.sprite = spriteHeart;
			}
			break;
		case SpecialPower.SpecialType.Melee:
			if(isSelected)
			{
				background.sprite = spriteMeleeSelected;
			}
			else
			{
				background.sprite = spriteMelee;
			}
			break;
		case SpecialPower.SpecialType.Ranged:
			if(isSelected)
			{
				background.sprite = spriteRangedSelected;
			}
			else
			{
				background.sprite = spriteRanged;
			}
			break;
		case SpecialPower.SpecialType.Will:
			if(isSelected)
			{
				background.sprite = spriteWillSelected;
			}
			else
			{
				background.sprite = spriteWill;
			}
			break;
		default:
			if(isSelected)
			{
				background.sprite = spriteClearSelected;
			}
			else
			{
				background.sprite = spriteClear;
			}
			break;
		}
	}
	
	public void Clear()
	{
		// Selected and purchased flags are left as they were; only visuals and the power reference
		// are reset.
		background.color = originalCol;
		background.sprite = spriteClear;
		powerGraphic.gameObject.SetActive(false);
		
		powerRef = null;
	}
	
	public void SetVisualShopAvailable()
	{
		isPurchased = false;
		UpdateSprite();
	}
	
	public void SetVisualShopAlreadyPurchased()
	{
		isPurchased = true;
		UpdateSprite();
	}
	
	public void EquippedTick(bool on)
	{
		tickGraphic.SetActive(on);
	}
}
