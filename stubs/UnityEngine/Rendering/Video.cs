// Stand-in for UnityEngine.Video's VideoPlayer and VideoClip (the Unity engine is not available here): state
// only, no picture: the frame advances by the clip's frame rate in simulated time while playing.
using System;

namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip = 0, Url = 1 }
    public enum VideoRenderMode { CameraFarPlane = 0, CameraNearPlane = 1, RenderTexture = 2, MaterialOverride = 3, APIOnly = 4 }
    public enum VideoAudioOutputMode { None = 0, AudioSource = 1, Direct = 2, APIOnly = 3 }
    public enum VideoAspectRatio { NoScaling = 0, FitVertically = 1, FitHorizontally = 2, FitInside = 3, FitOutside = 4, Stretch = 5 }

    public class VideoClip : Object
    {
        public ulong frameCount { get; set; }
        public double frameRate { get; set; } = 30.0;
        public double length { get { return frameRate > 0 ? frameCount / frameRate : 0; } }
        public uint width { get; set; } = 1920;
        public uint height { get; set; } = 1080;
        public string originalPath { get; set; } = "";
    }

    public class VideoPlayer : Behaviour, ITicking, IActivation
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);
        public delegate void FrameReadyEventHandler(VideoPlayer source, long frameIdx);

        bool playing, paused, prepared, shown, prepareAnnounced;
        double position;      // seconds into the video
        int startFrame = -1;

        public event EventHandler loopPointReached;
        public event EventHandler prepareCompleted;
        public event EventHandler started;
        public event ErrorEventHandler errorReceived;

        public VideoSource source { get; set; }
        public VideoClip clip { get; set; }
        public string url { get; set; } = "";
        public bool playOnAwake { get; set; } = true;
        public bool isLooping { get; set; }
        public bool waitForFirstFrame { get; set; } = true;
        public bool skipOnDrop { get; set; } = true;
        public float playbackSpeed { get; set; } = 1f;
        public VideoRenderMode renderMode { get; set; }
        public VideoAudioOutputMode audioOutputMode { get; set; }
        public VideoAspectRatio aspectRatio { get; set; }
        public Texture targetTexture { get; set; }
        public Camera targetCamera { get; set; }
        public float targetCameraAlpha { get; set; } = 1f;

        internal override void ResetState() { base.ResetState(); playing = paused = prepared = shown = prepareAnnounced = false; position = 0; startFrame = -1; }

        public bool isPlaying { get { return playing && !paused && isActiveAndEnabled; } }
        public bool isPaused { get { return paused; } }
        public bool isPrepared { get { return prepared; } }
        /// <summary>
        /// Always true here; Unity reports false for sources it cannot seek, such as some URL
        /// streams.
        /// </summary>
        public bool canSetTime { get { return true; } }
        public ulong frameCount { get { return clip != null ? clip.frameCount : 0; } }
        public float frameRate { get { return clip != null && clip.frameRate > 0 ? (float)clip.frameRate : 30f; } }
        public double length { get { return frameCount / (double)frameRate; } }
        public double time
        {
            get { return position; }
            set { position = Math.Max(0, value); shown = playing || paused; }
        }
        public long frame
        {
            get { return shown ? Math.Min((long)Math.Floor(position * frameRate + 1e-6), Math.Max(0L, (long)frameCount - 1)) : -1; }
            set { if (value < 0) { position = 0; shown = false; } else { position = value / (double)frameRate; shown = true; } }
        }

        public void Prepare()
        {
            if (!isActiveAndEnabled) return;
            // isPrepared turns true at once here, and prepareCompleted follows on the next tick;
            // in Unity isPrepared stays false until preparation has actually finished.
            prepared = true; prepareAnnounced = false;
            MediaClock.Add(this);
        }
        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Cannot Play a disabled VideoPlayer."); return; }
            if (clip == null && string.IsNullOrEmpty(url)) { errorReceived?.Invoke(this, "VideoPlayer has no clip or url"); return; }
            if (!prepared) { prepared = true; prepareAnnounced = false; }
            if (!playing) startFrame = Engine.frameCount;
            playing = true; paused = false;
            MediaClock.Add(this);
        }
        public void Pause() { if (playing) paused = true; }
        public void Stop() { playing = paused = prepared = shown = false; position = 0; }
        public void StepForward() { if (prepared) { position += 1.0 / frameRate; shown = true; } }

        void IActivation.Activated(bool on)
        {
            if (!on) Stop();
            else if (playOnAwake) Play();
        }

        bool ITicking.Tick(float dt, float udt)
        {
            if (destroyed) return false;
            if (!isActiveAndEnabled) { Stop(); return false; }
            if (prepared && !prepareAnnounced) { prepareAnnounced = true; prepareCompleted?.Invoke(this); }
            if (!playing || paused) return false;
            if (Engine.frameCount == startFrame) return true;
            if (!shown) { shown = true; started?.Invoke(this); return true; }
            position += udt * playbackSpeed;
            double len = length;
            if (frameCount > 0 && position >= len)
            {
                loopPointReached?.Invoke(this);
                if (!playing) return false;
                if (isLooping) position = len > 0 ? position % len : 0;
                else { playing = false; position = len; return false; }
            }
            return true;
        }
    }
}
