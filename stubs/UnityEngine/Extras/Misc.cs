// Stand-in for Unity's ParticleSystem, AnimationClip, Font, Gizmos and GUILayout: kept state only, nothing drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AnimationClip : Object
    {
    }

    public class Font : Object
    {
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class GUILayout
    {
        public static bool Button(string text) => false;
    }
}
