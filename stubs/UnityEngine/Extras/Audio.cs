// Stand-in for Unity's audio (AudioClip, AudioSource, AudioListener): no sound; playback position follows unscaled time.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Sound files are missing art: every clip lasts this many seconds.
        public static float StandInLength = 3f;
        public float length { get; private set; } = StandInLength;
    }

    public class AudioListener : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        private AudioClip _clip;
        private float _pitch = 1f, pos, start;
        private bool playing, paused;
        private float oneShotEnd = -1f;
        /// <summary>
        /// Any value is stored as given here, while Unity clamps volume to the range 0 to 1.
        /// </summary>
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }

        private static float Now => Time.unscaledTime;
        private float Length => _clip == null ? 0f : _clip.length;
        private float Raw => playing ? pos + (Now - start) * _pitch : pos;

        public AudioClip clip
        {
            get => _clip;
            set { Stop(); _clip = value; }
        }

        public float pitch
        {
            get => _pitch;
            set { time = time; _pitch = value; }
        }

        public float time
        {
            get
            {
                float t = Raw;
                if (Length <= 0f) return 0f;
                return loop ? t % Length : Math.Min(t, Length);
            }
            set { pos = Math.Max(0f, value); start = Now; }
        }

        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled) { Stop(); return false; }
                if (playing && !loop && Raw >= Length) { playing = false; pos = 0f; }
                return playing || Now < oneShotEnd;
            }
        }

        public void Play()
        {
            if (playing) pos = 0f;
            start = Now;
            playing = _clip != null;
            paused = false;
        }

        public void Pause()
        {
            if (!playing) return;
            pos = Raw;
            playing = false;
            paused = true;
        }

        public void UnPause()
        {
            if (!paused) return;
            start = Now;
            playing = true;
            paused = false;
        }

        public void Stop()
        {
            playing = paused = false;
            pos = 0f;
            oneShotEnd = -1f;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null) oneShotEnd = Math.Max(oneShotEnd, Now + clip.length / Math.Max(Math.Abs(_pitch), 0.01f));
        }
    }
}
