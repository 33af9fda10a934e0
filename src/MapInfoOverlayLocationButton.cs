using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using I2.Loc;

/// <summary>
/// One place on the map info overlay: a marker image and a name label. A click opens the place's info panel with its
/// picture and localized title and text.
/// </summary>
public class MapInfoOverlayLocationButton : MonoBehaviour, IPointerClickHandler
{
	public Image img;
	public Text label;
	public Sprite locationSprite;
	public string titleTerm;
	public string textTerm;
	public float imageScale = 1f;
	// Labels come in one after another along the overlay's list.
	public float labelDelayPerIndex = 0.05f;

	public void Show(int index)
	{
		img.enabled = true;
		if (label)
		{
			label.text = ScriptLocalization.Get(titleTerm);
		}
		StopAllCoroutines();
		StartCoroutine(ShowTextAfter(index * labelDelayPerIndex));
	}

	public void Hide()
	{
		StopAllCoroutines();
		img.enabled = false;
		ShowText(false);
	}

	public void ShowText(bool show)
	{
		if (label)
		{
			label.enabled = show;
		}
	}

	IEnumerator ShowTextAfter(float delay)
	{
		yield return new WaitForSeconds(delay);
		ShowText(true);
	}

	// Ignored while the overlay is between clicks, as its other buttons are.
	public void OnClick()
	{
		if (!MapInfoOverlay.instance.IsClickable())
		{
			return;
		}
		UITransitionLocationInfo.instance.Activate(locationSprite, ScriptLocalization.Get(titleTerm), ScriptLocalization.Get(textTerm), imageScale);
	}

	void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
	{
		if (img.enabled && img.raycastTarget)
		{
			OnClick();
		}
	}
}
