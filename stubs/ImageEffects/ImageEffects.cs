// Stand-in of Unity Standard Assets image effects (PostEffectsBase, Antialiasing, GlobalFog): nothing is rendered; settings are held.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class PostEffectsBase : MonoBehaviour
	{
	}

	public enum AAMode
	{
		FXAA1PresetB,
		SSAA,
	}

	public class Antialiasing : PostEffectsBase
	{
		public AAMode mode = AAMode.FXAA1PresetB;
	}

	public class GlobalFog : PostEffectsBase
	{
		public bool heightFog = true;
		public float height = 1.0f;
		public float heightDensity = 2.0f;
	}
}
