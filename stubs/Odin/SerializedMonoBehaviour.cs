// Stand-in for Odin Inspector's Sirenix.OdinInspector.SerializedMonoBehaviour (Odin's serializer is not needed: a plain MonoBehaviour).
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public class SerializedMonoBehaviour : MonoBehaviour
    {
    }
}
