// Stand-in for the Unity engine (UnityEngine): a particle system that keeps whether it plays and its settings.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		float shapeRadius = 1f;

		public bool isPlaying { get; private set; }
		public float startSpeed { get; set; } = 5f;
		public ShapeModule shape { get { return new ShapeModule(this); } }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }

		public struct ShapeModule
		{
			readonly ParticleSystem system;

			internal ShapeModule(ParticleSystem system) { this.system = system; }

			public float radius { get { return system.shapeRadius; } set { system.shapeRadius = value; } }
		}
	}
}
