/*
 * Shows a gem in a UI socket image and passes clicks to a listener unless the socket is locked or
 * display-only. SetItem stores the gem and shows its icon, either at once or through a coroutine
 * that shrinks the image, swaps sprite and colour, then bounces it back. Clear and
 * ShowAsEmptyOrNull drop the gem and show placeholder sprites. Every path restores baseScale,
 * which Awake captures, so Awake must run before any of them.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIItemSocket : MonoBehaviour
{
	public delegate void SocketClicked(UIItemSocket socket);

	public Image image;

	public Image socketImage;

	public Sprite noItemSprite;

	public Sprite noSlotSprite;

	public bool displayOnly;

	public Color noItemColor;

	public Color noSlotColor = Color.gray;

	internal SocketClicked onSocketClicked;

	private CraftedGem itemRef;

	private bool locked;

	private Vector3 baseScale;

	private void Awake()
	{
		baseScale = image.transform.localScale;
	}

	public void Click()
	{
		if (!locked && !displayOnly)
		{
			if (onSocketClicked != null)
			{
				onSocketClicked(this);
			}
		}
	}

	/// <summary>
	/// A null item is ignored, so the previous gem and sprite stay. The scale is reset because a
	/// stopped animation may have left the image half shrunk.
	/// </summary>
	public void SetItem(CraftedGem item, bool instant, float delay = 0f)
	{
		if (item)
		{
			itemRef = item;
			StopAllCoroutines();
			image.transform.localScale = baseScale;
			if (instant)
			{
				image.sprite = item.icon;
				image.color = Color.white;
			}
			else
			{
				StartCoroutine(SwapSpriteWithAnim(item.icon, delay, Color.white));
			}
		}
	}

	/// <summary>
	/// Clamp01 makes each phase end exactly at 1. With speed 10 the shrink lasts about 0.1 s; with
	/// speed 2 the bounce back lasts about 0.5 s.
	/// </summary>
	private System.Collections.IEnumerator SwapSpriteWithAnim(Sprite sprite, float delay, Color color)
	{
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}
		float lerp = 0f;
		float speed = 10f;
		while (lerp < 1f)
		{
			lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
			image.transform.localScale = Vector3.Lerp(baseScale, Vector3.zero, lerp);
			yield return null;
		}
		// The sprite and colour are swapped while the image is at zero scale, so the change is
		// hidden.
		image.sprite = sprite;
		image.color = color;
		lerp = 0f;
		speed = 2f;
		while (lerp < 1f)
		{
			lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
			float value = EaseHelper.GetTweenValue(0f, 1f, lerp, EaseHelper.EaseType.easeOutBounce, false);
			image.transform.localScale = Vector3.Lerp(Vector3.zero, baseScale, value);
			yield return null;
		}
	}

	/// <summary>
	/// A missing slot is locked so Click ignores it. An existing empty slot is unlocked again.
	/// </summary>
	public void ShowAsEmptyOrNull(bool slotExits)
	{
		itemRef = null;
		StopAllCoroutines();
		if (noSlotSprite && noItemSprite)
		{
			if (image)
			{
				image.transform.localScale = baseScale;
				if (!slotExits)
				{
					Lock(a_locked: true);
					image.gameObject.SetActive(value: true);
					image.sprite = noSlotSprite;
					image.color = noSlotColor;
				}
				else
				{
					Lock(a_locked: false);
					image.gameObject.SetActive(value: true);
					image.sprite = noItemSprite;
					image.color = noItemColor;
				}
			}
		}
		else
		{
			UnityEngine.Debug.LogWarning("Trying to setup empty gem socket without noSlotSprite defined");
			Hide();
		}
	}

	public void Hide()
	{
	}

	public void Clear(bool instant)
	{
		StopAllCoroutines();
		itemRef = null;
		if (instant)
		{
			image.transform.localScale = baseScale;
			image.sprite = noItemSprite;
			image.color = noItemColor;
		}
		else
		{
			// The animated clear runs with no delay.
			StartCoroutine(SwapSpriteWithAnim(noItemSprite, 0f, noItemColor));
		}
	}

	/// <summary>
	/// Emptiness follows the stored gem, not the sprite currently shown.
	/// </summary>
	public bool IsEmpty()
	{
		return itemRef == null;
	}

	public CraftedGem GetItem()
	{
		return itemRef;
	}

	public void Lock(bool a_locked)
	{
		locked = a_locked;
	}

	public bool GetIsLocked()
	{
		return locked;
	}
}
