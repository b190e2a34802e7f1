// Stand-in for UnityEngine.Physics and RaycastHit: there is no physics world, so a ray hits nothing.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Transform transform;
		public float distance;
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}
}
