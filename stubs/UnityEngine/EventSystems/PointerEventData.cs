// Stand-in for Unity's UnityEngine.EventSystems.PointerEventData and RaycastResult (pointer event payloads).
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 scrollDelta { get; set; }
        // Screen-space-overlay canvases raycast without a camera.
        public Camera enterEventCamera { get { return null; } }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}
