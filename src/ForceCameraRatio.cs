using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Wide-screen option: on a display narrower than targetAspect, black bars above and below keep the
/// visible view at that ratio. The choice is kept in RCPlayerPrefs under saveKey and applied on Start.
/// </summary>
public class ForceCameraRatio : MonoBehaviour
{
	public const string saveKey = "FORCE_CAMERA_RATIO";

	public float targetAspect = 16f / 9f;

	static ForceCameraRatio pInstance;
	RectTransform topBar;
	RectTransform bottomBar;

	// Created (and kept across scenes) when no scene holds one.
	public static ForceCameraRatio instance
	{
		get
		{
			if (pInstance == null)
			{
				pInstance = FindObjectOfType<ForceCameraRatio>();
				if (pInstance == null)
				{
					GameObject go = new GameObject("ForceCameraRatio");
					pInstance = go.AddComponent<ForceCameraRatio>();
					DontDestroyOnLoad(go);
				}
			}
			return pInstance;
		}
	}

	void Start()
	{
		if (RCPlayerPrefs.GetInt(saveKey, 0) == 1)
		{
			Activate();
		}
	}

	void Update()
	{
		// Follows changes of the window size.
		if (topBar != null && topBar.gameObject.activeSelf)
		{
			Fit();
		}
	}

	public void Activate()
	{
		if (topBar == null)
		{
			GameObject canvasObject = new GameObject("Letterbox", typeof(RectTransform), typeof(Canvas));
			canvasObject.transform.SetParent(transform, false);
			Canvas canvas = canvasObject.GetComponent<Canvas>();
			canvas.renderMode = RenderMode.ScreenSpaceOverlay;
			canvas.sortingOrder = short.MaxValue;
			topBar = CreateBar(canvasObject.transform, "Top");
			bottomBar = CreateBar(canvasObject.transform, "Bottom");
		}
		topBar.gameObject.SetActive(true);
		bottomBar.gameObject.SetActive(true);
		Fit();
	}

	public void Deactivate()
	{
		if (topBar == null)
		{
			return;
		}
		topBar.gameObject.SetActive(false);
		bottomBar.gameObject.SetActive(false);
	}

	static RectTransform CreateBar(Transform parent, string name)
	{
		GameObject bar = new GameObject(name, typeof(RectTransform), typeof(Image));
		bar.transform.SetParent(parent, false);
		bar.GetComponent<Image>().color = Color.black;
		RectTransform rt = (RectTransform)bar.transform;
		rt.sizeDelta = Vector2.zero;
		return rt;
	}

	// Each bar takes half of the height beyond the target ratio, e.g. 4:3 against 16:9 gives 12.5%.
	void Fit()
	{
		float aspect = (float)Screen.width / Screen.height;
		float bar = aspect < targetAspect ? (1f - aspect / targetAspect) * 0.5f : 0f;
		bottomBar.anchorMin = Vector2.zero;
		bottomBar.anchorMax = new Vector2(1f, bar);
		topBar.anchorMin = new Vector2(0f, 1f - bar);
		topBar.anchorMax = Vector2.one;
		bottomBar.anchoredPosition = Vector2.zero;
		topBar.anchoredPosition = Vector2.zero;
	}
}
