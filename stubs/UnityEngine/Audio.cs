// Stand-in for the Unity engine (UnityEngine): audio sources that record the sounds they play instead of playing them.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		float endTime;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;

		// A clip that does not loop stops by itself after its length (in real time).
		public bool isPlaying { get { return clip != null && Time.realtimeSinceStartup < endTime; } }

		public void Play() { PlayDelayed(0f); }

		public void PlayDelayed(float delay)
		{
			if (clip == null || !isActiveAndEnabled) return;
			endTime = loop ? float.PositiveInfinity : Time.realtimeSinceStartup + delay + clip.length;
			EngineHost.Record("Sound: " + clip.name + (loop ? " (loop)" : ""));
		}

		public void PlayOneShot(AudioClip oneShot) { PlayOneShot(oneShot, 1f); }

		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			if (oneShot == null || !isActiveAndEnabled) return;
			EngineHost.Record("Sound: " + oneShot.name);
		}

		public void Stop()
		{
			if (isPlaying) EngineHost.Record("Sound stop: " + clip.name);
			endTime = 0f;
		}
	}
}
