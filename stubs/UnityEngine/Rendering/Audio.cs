// Stand-in for UnityEngine's AudioSource and AudioListener and UnityEngine.Audio's AudioMixer, AudioMixerGroup
// and AudioMixerSnapshot (the Unity engine is not available here): state only, no sound: a source plays for
// its clip's length in simulated time; a mixer keeps its exposed parameters in a dictionary.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
        public static float volume { get; set; } = 1f;
    }

    public class AudioSource : Behaviour, ITicking, IActivation
    {
        bool playing, paused;
        float position, delay, startAt;
        int startFrame = -1;
        List<float> oneShots = new List<float>();   // seconds left of each PlayOneShot sound

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool ignoreListenerPause { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public bool bypassEffects { get; set; }
        public int priority { get; set; } = 128;
        public float spatialBlend { get; set; }
        public float panStereo { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        internal override void ResetState()
        {
            base.ResetState();
            playing = paused = false; position = delay = startAt = 0f; startFrame = -1;
            oneShots = new List<float>();
        }

        public bool isPlaying { get { return isActiveAndEnabled && (playing && !paused || oneShots.Count > 0); } }
        public float time
        {
            get { return playing || paused ? position : startAt; }
            set { float v = Mathf.Max(0f, value); if (playing || paused) position = clip != null ? Mathf.Min(v, clip.length) : v; else startAt = v; }
        }
        public int timeSamples
        {
            get { return clip != null ? (int)(time * clip.frequency) : 0; }
            set { if (clip != null) time = (float)value / clip.frequency; }
        }

        bool CanPlay()
        {
            if (isActiveAndEnabled) return true;
            Debug.LogWarning("Can not play a disabled audio source");
            return false;
        }
        public void Play() { PlayDelayed(0f); }
        /// <summary>
        /// The delay is taken as samples at the clip's own frequency here, while Unity counts it at
        /// a fixed 44100 Hz.
        /// </summary>
        public void Play(ulong delay) { PlayDelayed(clip != null ? (float)delay / clip.frequency : 0f); }
        public void PlayDelayed(float delay)
        {
            if (!CanPlay() || clip == null) return;
            playing = true; paused = false;
            position = clip.length > 0f ? Mathf.Min(startAt, clip.length) : 0f; startAt = 0f;
            this.delay = Mathf.Max(0f, delay);
            startFrame = Engine.frameCount;
            MediaClock.Add(this);
        }
        public void PlayScheduled(double time) { PlayDelayed((float)(time - AudioSettings.dspTime)); }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        /// <summary>
        /// volumeScale is ignored in this stub, unlike Unity, which scales the one-shot's loudness
        /// by it; only the clip's length is kept, so isPlaying stays true until it runs out.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null || !CanPlay()) return;
            oneShots.Add(clip.length);
            startFrame = Engine.frameCount;
            MediaClock.Add(this);
        }
        public void Stop() { playing = paused = false; position = delay = 0f; oneShots.Clear(); }
        public void Pause() { if (playing) paused = true; }
        public void UnPause() { if (paused) { paused = false; MediaClock.Add(this); } }

        void IActivation.Activated(bool on)
        {
            if (!on) Stop();
            else if (playOnAwake && clip != null) Play();
        }

        bool ITicking.Tick(float dt, float udt)
        {
            if (destroyed) return false;
            if (!isActiveAndEnabled) { Stop(); return false; }
            if (Engine.frameCount == startFrame || AudioListener.pause && !ignoreListenerPause) return playing || oneShots.Count > 0;
            float step = udt * Mathf.Abs(pitch);
            for (int i = oneShots.Count - 1; i >= 0; i--) if ((oneShots[i] -= step) <= 0f) oneShots.RemoveAt(i);
            if (playing && !paused)
            {
                float run = udt;
                if (delay > 0f) { delay -= udt; run = delay < 0f ? -delay : 0f; if (delay < 0f) delay = 0f; }
                position += run * Mathf.Abs(pitch);
                float len = clip != null ? clip.length : 0f;
                if (position >= len)
                {
                    if (loop && len > 0f) position %= len;
                    else { playing = false; position = 0f; }
                }
            }
            return playing && !paused || oneShots.Count > 0;
        }
    }

    public static class AudioSettings
    {
        /// <summary>
        /// This stub returns the unscaled game time, not the audio output clock that Unity reports.
        /// </summary>
        public static double dspTime { get { return Time.unscaledTime; } }
        public static int outputSampleRate { get; set; } = 44100;
    }
}

namespace UnityEngine.Audio
{
    public enum AudioMixerUpdateMode { Normal = 0, UnscaledTime = 1 }

    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        readonly List<AudioMixerGroup> groups = new List<AudioMixerGroup>();
        readonly List<AudioMixerSnapshot> snapshots = new List<AudioMixerSnapshot>();
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public AudioMixerUpdateMode updateMode { get; set; }
        public AudioMixerSnapshot currentSnapshot { get; internal set; }

        /// <summary>
        /// Any name is stored and true is returned, unlike Unity, which gives false for a parameter
        /// the mixer does not expose.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
        public bool ClearFloat(string name) { return values.Remove(name); }

        // Groups and snapshots are made on first use by name ("Master", "Master/Music", ...), as the editor would have.
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            string path = subPath ?? "";
            var found = groups.Where(g => g.path.EndsWith(path)).ToArray();
            if (found.Length > 0) return found;
            // Unity gives an empty array when nothing matches.
            var g2 = new AudioMixerGroup { audioMixer = this, path = path, name = path.Split('/').Last() };
            groups.Add(g2);
            return new[] { g2 };
        }
        public AudioMixerSnapshot FindSnapshot(string name)
        {
            AudioMixerSnapshot s = snapshots.FirstOrDefault(x => x.name == name);
            // Unity returns null for an unknown snapshot name.
            if (s == null) { s = new AudioMixerSnapshot { audioMixer = this, name = name }; snapshots.Add(s); }
            return s;
        }
        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
        {
            if (snapshots == null || snapshots.Length == 0) return;
            int best = 0;
            // The snapshot with the heaviest weight is applied at once and timeToReach is ignored,
            // where Unity blends all the given snapshots by weight over that time.
            for (int i = 1; i < snapshots.Length && weights != null && i < weights.Length; i++) if (weights[i] > weights[best]) best = i;
            currentSnapshot = snapshots[best];
        }
    }

    public class AudioMixerGroup : Object
    {
        internal string path = "";
        public AudioMixer audioMixer { get; internal set; }
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; internal set; }
        /// <summary>
        /// Switches at once, where Unity fades to the snapshot over timeToReach.
        /// </summary>
        public void TransitionTo(float timeToReach) { if (audioMixer != null) audioMixer.currentSnapshot = this; }
    }
}
