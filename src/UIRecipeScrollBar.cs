/*
 * Shows one recipe ingredient as a coloured fill bar with a label and a shard icon, or as a greyed
 * empty slot. SetContent sets the colours and text at once and animates the fill toward count/max
 * at one full bar per second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIRecipeScrollBar : MonoBehaviour {

	public Image background;
	public Image foreground;
	public Text label;
	public Image icon;
	private float fillAmount;

	public Color barColorEmpty;

	public void SetContent(Gem.GemColour gemColour, int count, int max)
	{
		gameObject.SetActive(true);

		string str = Gem.GetLocalizedColour( gemColour ) + " " + count + "/" + max;
		label.text = str;

		foreground.color = TTEColors.instance.GetGemColor(gemColour, false);
		background.color = TTEColors.instance.GetGemColor(gemColour, true);

		icon.sprite = UIGemCrafting2.instance.GetGemShardSprite(gemColour);
		icon.color = Color.white;

		// For example, count 2 and max 4 give 0.5, and 7 of 5 is clamped to a full bar.
		fillAmount = Mathf.Clamp01((float)count / (float)max);

		// The coroutine can only start while the object is active in the hierarchy. Stopping
		// earlier runs first leaves a single animation driving the fill.
		if( gameObject.activeInHierarchy )
		{
			StopAllCoroutines();
			StartCoroutine(GrowToSize());
		}
	}

	/// <summary>
	/// Leaves the fill amount and the active state as they were.
	/// </summary>
	public void SetContentEmpty()
	{
		icon.color = Color.clear;
		foreground.color = barColorEmpty;
		background.color = barColorEmpty;
		label.text = "-";
	}

	IEnumerator GrowToSize()
	{
		float currentSize = foreground.fillAmount;
		float speed = 1f;

		// The exact comparison ends the loop because MoveTowards returns the target itself once it
		// is within one step of it.
		while( currentSize != fillAmount )
		{
			currentSize = Mathf.MoveTowards(currentSize, fillAmount, Time.deltaTime * speed);
			foreground.fillAmount = currentSize;
			yield return null;
		}
	}

}
