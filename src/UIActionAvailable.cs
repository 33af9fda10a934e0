using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One action-point icon on a hero's health bar: hidden (Off), an action left (Ready), or an action the
/// current selection would spend (Pending).
/// </summary>
public class UIActionAvailable : MonoBehaviour
{
	public enum ActionImage
	{
		Off,
		Ready,
		Pending
	}

	public Image image;
	public Sprite readySprite;
	public Sprite pendingSprite;
	public TriggerStandard activateTrigger;	// optional appear animation

	ActionImage current = ActionImage.Off;

	// True while the icon shows an action (Ready or Pending).
	public bool imageEnabled
	{
		get
		{
			return current != ActionImage.Off;
		}
	}

	void Awake()
	{
		if (image == null)
		{
			image = GetComponent<Image>();
		}
		SetImage(ActionImage.Off);
	}

	public void SetImage(ActionImage actionImage)
	{
		current = actionImage;
		if (image == null)
		{
			return;
		}
		image.enabled = actionImage != ActionImage.Off;
		if (actionImage == ActionImage.Ready)
		{
			image.sprite = readySprite;
		}
		else if (actionImage == ActionImage.Pending)
		{
			image.sprite = pendingSprite;
		}
	}

	// Start of the hero's turn: the action is ready again.
	public void Activate()
	{
		SetImage(ActionImage.Ready);
		if (activateTrigger != null)
		{
			activateTrigger.Activate();
		}
	}
}
