// Stand-in of the Unity engine (headless): Canvas, CanvasGroup, RenderMode.
namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay = 0 }

	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		// Text layout is computed on demand (TextGenerator), so there is nothing to flush.
		public static void ForceUpdateCanvases() { }
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
		public bool ignoreParentGroups;
	}
}
