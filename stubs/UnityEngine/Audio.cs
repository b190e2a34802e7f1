// Stand-in for UnityEngine.AudioSource, AudioClip and AudioRolloffMode: there is no sound. A source
// keeps its settings; Play, PlayOneShot and Stop are silent and nothing is ever playing.
namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public sealed class AudioClip : Object
	{
		public float length { get; set; }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public AudioRolloffMode rolloffMode { get; set; }
		public bool isPlaying { get { return false; } }

		public void Play() { }
		public void PlayOneShot(AudioClip clip) { }
		public void Stop() { }
	}
}
