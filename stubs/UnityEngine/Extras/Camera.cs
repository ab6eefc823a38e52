// Stand-in for Unity's Camera: keeps its settings; renders nothing. Screen and world coordinates coincide.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float nearClipPlane { get; set; } = 0.3f;
        public RenderTexture targetTexture { get; set; }

        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }
}
