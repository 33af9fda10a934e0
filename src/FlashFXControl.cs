/*
 * Abstract base for the screen-flash controller. It keeps one shared instance: the first
 * FindObjectOfType result is cached, SetStaticReference can replace it, and it is cleared when
 * disabled. It can also move whole object hierarchies onto the FlashFXLit or Default layer while
 * remembering each object's first layer, so ResetSpecialCaseOcclusion can restore them.
 * FlashFXControlMobile calls that restore after ResetColor's fade finishes. The abstract methods
 * are the flash and fade entry points that a subclass must supply.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class FlashFXControl : MonoBehaviour
{
	public enum ColorBehaviour
	{
		Add,
		Multiply,
		Blend
	}

	public enum RenderBehaviour
	{
		LightmappedGeo,
		OverlayAll
	}

	private static FlashFXControl pInstance = null;
	private List<OcclusionHelper> specialCaseOccluders;
	protected bool lockedByCustomFX = false;

	private LayerMask flashFXLit;
	private LayerMask defaultLayer;

	/// <summary>
	/// The camera instance
	/// </summary>
	public static FlashFXControl instance
	{
		get
		{
			if (pInstance == null)
			{
				pInstance = FindObjectOfType<FlashFXControl>();
			}

			return pInstance;
		}
	}

	/// <summary>
	/// Clearing the cache lets the next instance lookup find a component that is still enabled.
	/// </summary>
	private void OnDisable()
	{
		pInstance = null;
	}

	public void SetStaticReference(FlashFXControl flashFXControl)
	{
		pInstance = flashFXControl;
	}

	protected virtual void Awake()
	{
		specialCaseOccluders = new List<OcclusionHelper>();
		// These fields hold layer indices from NameToLayer, not bit masks, and are later written
		// straight into GameObject.layer.
		flashFXLit = LayerMask.NameToLayer("FlashFXLit");
		defaultLayer = LayerMask.NameToLayer("Default");
	}

	/// <summary>
	/// Awake must already have run, because the occluder list is created there.
	/// </summary>
	public void SetupSpecialCaseOcclusion(List<GameObject> gameObjects, bool includeInTint = true)
	{
		for (int idx = 0; idx < gameObjects.Count; idx++)
		{
			// GetComponentsInChildren includes the given object itself, so each root is moved
			// along with its children.
			Transform[] tmp = gameObjects[idx].GetComponentsInChildren<Transform>();

			for (int objIdx = 0; objIdx < tmp.Length; objIdx++)
			{
				// An object already recorded keeps its first saved layer and its current layer. A
				// later call, even with a different includeInTint, leaves it unchanged.
				if (!OccluderHandled(tmp[objIdx].gameObject))
				{
					specialCaseOccluders.Add(new OcclusionHelper(tmp[objIdx].gameObject, tmp[objIdx].gameObject.layer));

					if (includeInTint)
					{
						tmp[objIdx].gameObject.layer = flashFXLit;
					}
					else
					{
						tmp[objIdx].gameObject.layer = defaultLayer;
					}
				}
			}
		}
	}

	public void ResetSpecialCaseOcclusion()
	{
		// Each object goes back to the layer it had before its first special-case change, and the
		// list is emptied for the next setup.
		for (int idx = 0; idx < specialCaseOccluders.Count; idx++)
		{
			specialCaseOccluders[idx].gameObject.layer = specialCaseOccluders[idx].layer;
		}

		specialCaseOccluders.Clear();
	}

	private bool OccluderHandled(GameObject whichObject)
	{
		for (int idx = 0; idx < specialCaseOccluders.Count; idx++)
		{
			if (specialCaseOccluders[idx].gameObject == whichObject)
			{
				return true;
			}
		}

		return false;
	}

	public struct OcclusionHelper
	{
		public GameObject gameObject;
		public int layer;

		public OcclusionHelper(GameObject gameObject, int layer)
		{
			this.gameObject = gameObject;
			this.layer = layer;
		}
	}

	public abstract void Activate(Gradient colorGradient, float time, ColorBehaviour behaviour, RenderBehaviour renderBehaviour);
	public abstract void FadeToColor (Color color, float time, ColorBehaviour behaviour, RenderBehaviour renderBehaviour, bool lockoutOtherFX = false);
	public abstract void FadeToColor (Gradient colorGradient, float time, ColorBehaviour behaviour, RenderBehaviour renderBehaviour, bool lockoutOtherFX = false);
	public abstract void ResetColor(float time = 0.5f);
}
