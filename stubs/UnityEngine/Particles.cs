// Stand-in for UnityEngine.ParticleSystem and ParticleEmitter: nothing is emitted or drawn; their
// settings are stored values and they never play.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public float duration { get; set; } = 5f;
		public bool isPlaying { get { return false; } }

		public void Play() { }
		public void Stop() { }
	}

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
		public float maxEnergy { get; set; } = 3f;

		public void Emit() { }
		public void ClearParticles() { }
	}
}
