// Stand-in of Master Audio (DarkTonic): MasterAudio, GroupBus. No sound is played; volumes and mutes read back what was set.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class MasterAudio : MonoBehaviour
	{
		static MasterAudio instance;
		static readonly Dictionary<string, GroupBus> buses = new Dictionary<string, GroupBus>();

		public static MasterAudio Instance
		{
			get
			{
				if (instance == null) instance = FindObjectOfType<MasterAudio>();
				return instance;
			}
		}

		public static float MasterVolumeLevel { get; set; } = 1f;
		public static float PlaylistMasterVolume { get; set; } = 1f;
		public static bool MixerMuted { get; set; }
		public static bool PlaylistsMuted { get; set; }

		void Awake()
		{
			if (instance == null) instance = this;
		}

		// Fades finish at once: nothing is heard, only the target volume is kept.
		public static GroupBus GrabBusByName(string busName)
		{
			GroupBus bus;
			// An unknown bus name makes and keeps a new bus at volume 1 here, whereas Master
			// Audio's GrabBusByName returns null when no bus has that name.
			if (!buses.TryGetValue(busName, out bus)) buses[busName] = bus = new GroupBus { busName = busName };
			return bus;
		}

		public static void FadeBusToVolume(string busName, float newVolume, float fadeTime) { GrabBusByName(busName).volume = newVolume; }

		public static void MuteEverything() { MixerMuted = true; PlaylistsMuted = true; }
		public static void UnmuteEverything() { MixerMuted = false; PlaylistsMuted = false; }
		public static void MutePlaylist() { PlaylistsMuted = true; }
		public static void UnmutePlaylist() { PlaylistsMuted = false; }

		public static void FadePlaylistToVolume(float targetVolume, float fadeTime)
		{
			PlaylistController pc = PlaylistController.Instance;
			if (pc != null) pc.FadeToVolume(targetVolume, fadeTime);
		}

		public static void TriggerPlaylistClip(string clipName)
		{
			PlaylistController pc = PlaylistController.Instance;
			if (pc != null) pc.TriggerPlaylistClip(clipName);
		}

		public static void StopPlaylist()
		{
			PlaylistController pc = PlaylistController.Instance;
			if (pc != null) pc.StopPlaylist();
		}

		// Sound effects: accepted and not played.
		public static void PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, double? timeToSchedulePlay = null, bool isChaining = false, bool isSingleSubscribedPlay = false) { }
		public static void PlaySoundAndForget(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, double? timeToSchedulePlay = null) { }
		public static void PlaySound3DAtTransformAndForget(string sType, Transform sourceTrans, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, double? timeToSchedulePlay = null) { }
		public static void PlaySound3DFollowTransformAndForget(string sType, Transform sourceTrans, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, double? timeToSchedulePlay = null) { }
		public static void StopAllOfSound(string sType) { }
		public static void FadeOutAllOfSound(string sType, float fadeTime) { }
		public static void StopBus(string busName) { }
		public static void StopEverything() { StopPlaylist(); }
	}

	public class GroupBus
	{
		public string busName;
		public float volume = 1f;
	}
}
