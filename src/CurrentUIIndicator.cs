using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The highlight on the menu control that has the pad focus. Click presses that control; on a
/// slider or dropdown it locks on instead, so left/right move the slider (SliderLeft/Right) or
/// up/down step the dropdown, until the next Click releases it.
/// </summary>
public class CurrentUIIndicator : MonoBehaviour
{
	// A slider step as a share of its range (whole-number sliders step by 1).
	public float sliderStep = 0.1f;

	private GameObject target;
	private Slider lockedSlider;
	private Dropdown lockedDropdown;

	public void MoveTo(GameObject newTarget)
	{
		Release();
		SetHover(false);
		target = newTarget;
		if (target == null)
		{
			return;
		}
		Show(true);
		transform.position = target.transform.position;
		SetHover(true);
		if (EventSystem.current != null)
		{
			EventSystem.current.SetSelectedGameObject(target);
		}
	}

	public void Click()
	{
		if (target == null || !target.activeInHierarchy)
		{
			return;
		}
		if (lockedSlider != null || lockedDropdown != null)
		{
			Release();
			return;
		}
		Slider slider = target.GetComponentInChildren<Slider>();
		if (slider != null)
		{
			if (slider.IsInteractable())
			{
				lockedSlider = slider;
			}
			return;
		}
		Dropdown dropdown = target.GetComponentInChildren<Dropdown>();
		if (dropdown != null)
		{
			if (dropdown.IsInteractable())
			{
				lockedDropdown = dropdown;
				GamepadInputManagerMap.instance.upEvent += DropdownPrevious;
				GamepadInputManagerMap.instance.downEvent += DropdownNext;
			}
			return;
		}
		PointerEventData data = new PointerEventData(EventSystem.current);
		foreach (Component c in target.GetComponentsInChildren<Component>())
		{
			IPointerClickHandler handler = c as IPointerClickHandler;
			if (handler != null)
			{
				handler.OnPointerClick(data);
				return;
			}
		}
		UIButtonSimple button = target.GetComponentInChildren<UIButtonSimple>();
		if (button != null && button.clickEvents != null)
		{
			button.clickEvents();
		}
	}

	/// <summary>
	/// Drops the focus: releases a lock, unhovers the control and hides the highlight.
	/// </summary>
	public void Cancel()
	{
		Release();
		SetHover(false);
		target = null;
		Show(false);
	}

	public bool IsLockedOnSlider()
	{
		return lockedSlider != null;
	}

	public bool IsLockedOnDropdown()
	{
		return lockedDropdown != null;
	}

	public bool CanMove()
	{
		return lockedSlider == null && lockedDropdown == null;
	}

	public void SliderLeft()
	{
		StepSlider(-1f);
	}

	public void SliderRight()
	{
		StepSlider(1f);
	}

	private void StepSlider(float sign)
	{
		if (lockedSlider == null)
		{
			return;
		}
		float step = lockedSlider.wholeNumbers ? 1f : (lockedSlider.maxValue - lockedSlider.minValue) * sliderStep;
		lockedSlider.value += sign * step;
	}

	// Options are listed top down, so up is the previous one.
	private void DropdownPrevious()
	{
		if (lockedDropdown != null && lockedDropdown.value > 0)
		{
			lockedDropdown.value -= 1;
		}
	}

	private void DropdownNext()
	{
		if (lockedDropdown != null)
		{
			lockedDropdown.value += 1;
		}
	}

	private void Release()
	{
		lockedSlider = null;
		if (lockedDropdown != null)
		{
			GamepadInputManagerMap.instance.upEvent -= DropdownPrevious;
			GamepadInputManagerMap.instance.downEvent -= DropdownNext;
			lockedDropdown = null;
		}
	}

	private void Show(bool show)
	{
		foreach (Graphic g in GetComponentsInChildren<Graphic>(true))
		{
			g.enabled = show;
		}
	}

	private void SetHover(bool hovering)
	{
		if (target == null)
		{
			return;
		}
		UIButtonSimple button = target.GetComponentInChildren<UIButtonSimple>();
		if (button != null)
		{
			button.Hover(hovering);
		}
	}
}
