// Stand-in for UnityEngine.Collider, BoxCollider, SphereCollider and CapsuleCollider: shapes with
// stored settings; no collision or trigger is ever detected.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public class BoxCollider : Collider
	{
	}

	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
	}

	public class CapsuleCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
	}
}
