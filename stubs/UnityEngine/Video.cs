// Stand-in of the Unity engine (headless): UnityEngine.Video.VideoPlayer. No decoding: a prepared video plays until stopped; settings are kept.
namespace UnityEngine.Video
{
	public enum VideoAudioOutputMode { None = 0, AudioSource = 1 }

	public enum VideoSource { VideoClip = 0, Url = 1 }

	public enum VideoAspectRatio { FitVertically = 1, FitInside = 3 }

	public class VideoPlayer : Behaviour
	{
		public delegate void EventHandler(VideoPlayer source);

		public event EventHandler prepareCompleted;
#pragma warning disable CS0067 // never raised: without decoding a video has no end
		public event EventHandler loopPointReached;
#pragma warning restore CS0067

		AudioSource[] targets = new AudioSource[1];
		bool[] tracks = new bool[1];

		public VideoSource source { get; set; }
		public string url { get; set; }
		public VideoAudioOutputMode audioOutputMode { get; set; }
		public VideoAspectRatio aspectRatio { get; set; } = VideoAspectRatio.FitVertically;
		public bool waitForFirstFrame { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public bool isLooping { get; set; }
		public bool isPrepared { get; private set; }
		public bool isPlaying { get; private set; }

		public void EnableAudioTrack(ushort trackIndex, bool enabled) { if (trackIndex < tracks.Length) tracks[trackIndex] = enabled; }
		public void SetTargetAudioSource(ushort trackIndex, AudioSource source) { if (trackIndex < targets.Length) targets[trackIndex] = source; }

		public void Prepare()
		{
			if (isPrepared) return;
			isPrepared = true;
			// Raised at once inside the Prepare call, whereas Unity prepares in the background and
			// raises prepareCompleted on a later frame.
			if (prepareCompleted != null) prepareCompleted(this);
		}

		public void Play()
		{
			Prepare();
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
			isPrepared = false;
		}
	}
}
