// Stand-in for AVPro Video's MediaPlayer: a clip of fixed stand-in length that plays on the frame loop and raises the player events.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
    public class MediaPlayer : MonoBehaviour, IMediaControl, IMediaInfo
    {
        // Video files are missing art, so every clip lasts this many seconds.
        public static float StandInClipLength = 5f;

        // Nothing is set in an inspector here, so there is no path to open or start on its own.
        public bool AutoOpen = true, AutoStart = true, Loop;
        public float AudioVolume = 1f, PlaybackRate = 1f;
        public OptionsWindows PlatformOptionsWindows = new OptionsWindows();
        public MediaPlayerEvent Events { get; } = new MediaPlayerEvent();
        public MediaPath MediaPath { get; private set; } = new MediaPath("", MediaPathType.RelativeToStreamingAssetsFolder);
        public IMediaControl Control => this;
        public IMediaInfo Info => this;

        readonly Queue<MediaPlayerEvent.EventType> pending = new Queue<MediaPlayerEvent.EventType>();
        bool open, playing, started, finished;
        double time;

        public class OptionsWindows
        {
            public bool useHardwareDecoding = true;
        }

        // No decoding and no file access: a missing file opens like any other.
        public void OpenMedia(MediaPathType pathType, string path, bool autoPlay)
        {
            CloseMedia();
            MediaPath = new MediaPath(path, pathType);
            open = true;
            pending.Enqueue(MediaPlayerEvent.EventType.MetaDataReady);
            pending.Enqueue(MediaPlayerEvent.EventType.ReadyToPlay);
            pending.Enqueue(MediaPlayerEvent.EventType.FirstFrameReady);
            if (autoPlay) Play();
        }

        public void CloseMedia()
        {
            pending.Clear();
            if (open) pending.Enqueue(MediaPlayerEvent.EventType.Closing);
            open = playing = started = finished = false;
            time = 0;
        }

        public void Play()
        {
            if (!open || playing) return;
            playing = true;
            pending.Enqueue(started ? MediaPlayerEvent.EventType.Unpaused : MediaPlayerEvent.EventType.Started);
            started = true;
        }

        public void Pause()
        {
            if (!playing) return;
            playing = false;
            pending.Enqueue(MediaPlayerEvent.EventType.Paused);
        }

        public void Stop() => Pause();

        // Subtitle files are missing art like the video: a track "loads" when its file exists, and nothing is drawn.
        public bool EnableSubtitles(MediaPath path) => File.Exists(path.FullPath);

        public void DisableSubtitles() { }

        // Events are raised from the player's own Update, as AVPro polls its decoder there.
        void Update()
        {
            Flush();
            if (!playing) return;
            time += Time.unscaledDeltaTime * PlaybackRate;
            if (time >= StandInClipLength)
            {
                if (Loop) time %= StandInClipLength;
                else
                {
                    time = StandInClipLength;
                    playing = false;
                    if (!finished) pending.Enqueue(MediaPlayerEvent.EventType.FinishedPlaying);
                    finished = true;
                }
            }
            Flush();
        }

        void Flush()
        {
            while (pending.Count > 0) Events.Invoke(this, pending.Dequeue(), ErrorCode.None);
        }

        void IMediaControl.Seek(double seconds)
        {
            if (!open) return;
            time = System.Math.Max(0, System.Math.Min(seconds, StandInClipLength));
            if (time < StandInClipLength) finished = false;
            pending.Enqueue(MediaPlayerEvent.EventType.StartedSeeking);
            pending.Enqueue(MediaPlayerEvent.EventType.FinishedSeeking);
        }

        void IMediaControl.SeekFast(double seconds) => Control.Seek(seconds);
        void IMediaControl.SeekToFrame(int frame, float overrideFrameRate) => Control.Seek(frame / (overrideFrameRate > 0 ? overrideFrameRate : 30f));
        double IMediaControl.GetCurrentTime() => time;
        bool IMediaControl.IsPlaying() => playing;
        void IMediaControl.SetPlaybackRate(float rate) => PlaybackRate = rate;
        void IMediaControl.SetVolume(float volume) => AudioVolume = volume;
        double IMediaInfo.GetDuration() => open ? StandInClipLength : 0;
    }

    public interface IMediaControl
    {
        void Play();
        void Pause();
        void Stop();
        void Seek(double seconds);
        void SeekFast(double seconds);
        void SeekToFrame(int frame, float overrideFrameRate);
        double GetCurrentTime();
        bool IsPlaying();
        void SetPlaybackRate(float rate);
        void SetVolume(float volume);
    }

    public interface IMediaInfo
    {
        double GetDuration();
    }
}
