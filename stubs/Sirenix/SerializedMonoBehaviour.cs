// Plain stand-in for Odin Inspector's SerializedMonoBehaviour (Sirenix.OdinInspector).
// Odin's own serializer is not rebuilt: here it is simply a MonoBehaviour.
namespace Sirenix.OdinInspector
{
    public abstract class SerializedMonoBehaviour : UnityEngine.MonoBehaviour
    {
    }
}
