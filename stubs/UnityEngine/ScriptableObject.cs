// Stand-in for Unity's UnityEngine.ScriptableObject (data asset base).
namespace UnityEngine
{
    public class ScriptableObject : Object { }
}
