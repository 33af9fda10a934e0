// Stand-in of the Unity engine (headless): AudioSource (no sound output; settings are kept).
namespace UnityEngine
{
	public class AudioBehaviour : Behaviour { }

	public class AudioSource : AudioBehaviour
	{
		public AudioClip clip { get; set; }
		public float spatialBlend { get; set; }
	}
}
