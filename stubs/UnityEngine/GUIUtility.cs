// Stand-in for UnityEngine.GUIUtility: helpers that turn GUI.matrix (computed for real).
namespace UnityEngine
{
    public class GUIUtility
    {
        // rotates what follows by `angle` degrees around `pivotPoint` (GUI coordinates)
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            Vector3 p = new Vector3(pivotPoint.x + GUI.offset.x, pivotPoint.y + GUI.offset.y, 0f);
            GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0f, 0f, angle), Vector3.one) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
        }
    }
}
