// Stand-in of Master Audio (DarkTonic): PlaylistController. Nothing is heard; the current clip and volume read back what was set.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class PlaylistController : MonoBehaviour
	{
		AudioSource activeSource;

		public float PlaylistVolume = 1f;

		internal static PlaylistController Instance { get { return FindObjectOfType<PlaylistController>(); } }

		public AudioSource ActiveAudioSource
		{
			get
			{
				if (activeSource == null) activeSource = GetComponent<AudioSource>();
				if (activeSource == null) activeSource = gameObject.AddComponent<AudioSource>();
				return activeSource;
			}
		}

		public void FadeToVolume(float targetVolume, float fadeTime) { PlaylistVolume = targetVolume; }

		// The song's clip is art: a blank placeholder named after the song.
		public void TriggerPlaylistClip(string clipName) { ActiveAudioSource.clip = Resources.Load<AudioClip>(clipName); }

		public void StopPlaylist() { ActiveAudioSource.clip = null; }
	}
}
