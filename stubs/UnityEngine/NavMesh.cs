// Stand-in for UnityEngine.NavMesh and NavMeshPath: there is no baked navigation mesh, so no path is
// ever found (CalculatePath answers false and leaves the path with no corners).
namespace UnityEngine
{
	public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

	public sealed class NavMeshPath
	{
		public Vector3[] corners { get; internal set; } = new Vector3[0];
		public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
	}

	public sealed class NavMesh
	{
		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int passableMask, NavMeshPath path)
		{
			path.corners = new Vector3[0];
			path.status = NavMeshPathStatus.PathInvalid;
			return false;
		}
	}
}
