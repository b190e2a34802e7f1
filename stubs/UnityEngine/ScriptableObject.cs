// Stand-in for UnityEngine.ScriptableObject: a data asset that lives outside any GameObject.
namespace UnityEngine
{
    public class ScriptableObject : Object { }
}
