// Stand-in for AVPro Video's small types: MediaPath, MediaPathType, MediaPlayerEvent (with EventType) and ErrorCode.
using UnityEngine;
using UnityEngine.Events;

namespace RenderHeads.Media.AVProVideo
{
    public enum MediaPathType { AbsolutePathOrURL, RelativeToStreamingAssetsFolder }

    /// <summary>
    /// Only None exists here, unlike AVPro, whose ErrorCode also has load and decode failures.
    /// </summary>
    public enum ErrorCode { None }

    public class MediaPath
    {
        readonly MediaPathType pathType;
        public string Path { get; }

        public MediaPath(string path, MediaPathType pathType)
        {
            Path = path ?? "";
            this.pathType = pathType;
        }

        internal string FullPath => pathType == MediaPathType.RelativeToStreamingAssetsFolder ? System.IO.Path.Combine(Application.streamingAssetsPath, Path.TrimStart('/')) : Path;
    }

    public class MediaPlayerEvent : UnityEvent<MediaPlayer, MediaPlayerEvent.EventType, ErrorCode>
    {
        public enum EventType { MetaDataReady, ReadyToPlay, Started, FirstFrameReady, FinishedPlaying, Closing, StartedSeeking, FinishedSeeking, Paused, Unpaused }
    }
}
