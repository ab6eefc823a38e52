// Stand-in for Unity's UnityEngine.Video (VideoPlayer, VideoClip) and UnityEngine.Playables (PlayableDirector): kept state only.
namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
    }

    public class VideoPlayer : Behaviour
    {
        public VideoClip clip { get; set; }
    }
}

namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour
    {
    }
}
