// Stand-in for UnityEngine's Animator, AnimatorStateInfo, RuntimeAnimatorController, Animation, AnimationState
// and AnimationClip (the Unity engine is not available here): state only: parameters, the state last played and
// its normalized time, advanced by the simulated clock; nothing moves.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }
        public bool isLooping { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong; } }
    }

    // The driver (as the editor) may name the controller's default state and give it the clips whose lengths
    // the states have; a state takes the length of the clip with its name, else 1 second.
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
        public string defaultState { get; set; } = "New State";
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        internal int hash;
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public float speed { get; internal set; }
        /// <summary>
        /// Always 1 in this stub, where Unity gives the value of the state's speed multiplier
        /// parameter.
        /// </summary>
        public float speedMultiplier { get { return 1f; } }
        public bool loop { get; internal set; }
        public int fullPathHash { get { return Animator.StringToHash("Base Layer." + stateName); } }
        public int shortNameHash { get { return hash; } }
        public int nameHash { get { return fullPathHash; } }
        /// <summary>
        /// Always 0 here, and IsTag is always false, where Unity hashes and compares the tag set on
        /// the state.
        /// </summary>
        public int tagHash { get { return 0; } }
        public bool IsName(string name)
        {
            if (stateName == null || name == null) return false;
            return name == stateName || name == "Base Layer." + stateName || Animator.StringToHash(name) == hash;
        }
        public bool IsTag(string tag) { return false; }
    }

    public class Animator : Behaviour, ITicking, IActivation
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        Dictionary<int, object> parameters = new Dictionary<int, object>();
        string state;
        float normalized;
        bool wasActive;

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool keepAnimatorControllerStateOnDisable { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public bool applyRootMotion { get; set; }
        public bool isInitialized { get { return true; } }
        public bool hasBoundPlayables { get { return runtimeAnimatorController != null; } }
        /// <summary>
        /// Layers are not modelled: the count is always 1 and every layer argument is ignored,
        /// where Unity counts the controller's layers.
        /// </summary>
        public int layerCount { get { return 1; } }

        public Animator() { MediaClock.Add(this); }
        internal override void ResetState() { base.ResetState(); wasActive = false; Rebind(); MediaClock.Add(this); }

        string DefaultState { get { return runtimeAnimatorController != null ? runtimeAnimatorController.defaultState : "New State"; } }
        string State { get { return state ?? (state = DefaultState); } }
        float StateLength
        {
            get
            {
                AnimationClip clip = runtimeAnimatorController?.animationClips?.FirstOrDefault(c => c != null && c.name == State);
                return clip != null && clip.length > 0f ? clip.length : 1f;
            }
        }

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            int h = (int)~crc;
            lock (names) names[h] = name;
            return h;
        }
        static string NameOf(int hash) { lock (names) return names.TryGetValue(hash, out string n) ? n : "#" + hash; }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (stateName != null && stateName.StartsWith("Base Layer.")) stateName = stateName.Substring("Base Layer.".Length);
            if (float.IsNegativeInfinity(normalizedTime) && stateName == State) return;
            // Any name becomes the state, even one the controller lacks, where Unity logs a
            // warning and keeps its current state.
            state = stateName;
            normalized = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
            MediaClock.Add(this);
        }
        public void Play(int stateNameHash) { Play(NameOf(stateNameHash)); }
        public void Play(int stateNameHash, int layer) { Play(NameOf(stateNameHash), layer); }
        public void Play(int stateNameHash, int layer, float normalizedTime) { Play(NameOf(stateNameHash), layer, normalizedTime); }
        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = float.NegativeInfinity)
        {
            Play(stateName, layer, float.IsNegativeInfinity(fixedTime) ? fixedTime : fixedTime / StateLength);
        }
        public void CrossFade(string stateName, float normalizedTransitionDuration) { CrossFade(stateName, normalizedTransitionDuration, -1, float.NegativeInfinity); }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) { CrossFade(stateName, normalizedTransitionDuration, layer, float.NegativeInfinity); }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset)
        {
            // Switches at once with no blend, so IsInTransition stays false and
            // GetNextAnimatorStateInfo is empty, where Unity runs a transition.
            Play(stateName, layer, float.IsNegativeInfinity(normalizedTimeOffset) && stateName != State ? 0f : normalizedTimeOffset);
        }
        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
        {
            CrossFade(NameOf(stateHashName), normalizedTransitionDuration, layer, normalizedTimeOffset);
        }
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f)
        {
            Play(stateName, layer, fixedTimeOffset / StateLength);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            MediaClock.Add(this);
            // loop is left false whatever the clip, where Unity reports whether the state loops.
            return new AnimatorStateInfo { stateName = State, hash = StringToHash(State), normalizedTime = normalized, length = StateLength, speed = speed };
        }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
        public bool IsInTransition(int layerIndex) { return false; }
        public bool HasState(int layerIndex, int stateID) { return true; }

        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        /// <summary>
        /// The trigger stays set until ResetTrigger or Rebind, where Unity clears it once a
        /// transition uses it.
        /// </summary>
        public void SetTrigger(int id) { parameters[id] = true; }
        public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
        public void ResetTrigger(int id) { parameters[id] = false; }
        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { parameters[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { return parameters.TryGetValue(id, out object v) && v is bool b && b; }
        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
        public void SetInteger(int id, int value) { parameters[id] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { return parameters.TryGetValue(id, out object v) && v is int i ? i : 0; }
        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public void SetFloat(int id, float value) { parameters[id] = value; }
        /// <summary>
        /// dampTime and deltaTime are ignored and the value is set at once, where Unity eases it
        /// toward the value over dampTime.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { return parameters.TryGetValue(id, out object v) && v is float f ? f : 0f; }

        // Back to the default state with the parameters cleared, as Unity does on Rebind and on disable.
        public void Rebind() { parameters = new Dictionary<int, object>(); state = null; normalized = 0f; }
        public void Update(float deltaTime) { normalized += deltaTime * speed / StateLength; }
        public void StopPlayback() { }

        void IActivation.Activated(bool on) { Deactivate(on); }
        void Deactivate(bool on) { if (!on && !keepAnimatorControllerStateOnDisable) Rebind(); wasActive = on; }

        bool ITicking.Tick(float dt, float udt)
        {
            if (destroyed) return false;
            if (gameObject == null) return true;
            bool active = isActiveAndEnabled;
            if (wasActive && !active) Deactivate(false);
            wasActive = active;
            // AnimatePhysics is stepped like Normal with the scaled time here, where Unity
            // advances it in the physics update.
            if (active) Update(updateMode == AnimatorUpdateMode.UnscaledTime ? udt : dt);
            return true;
        }
    }

    public class AnimationState
    {
        internal bool playing;
        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float weight { get; set; } = 1f;
        public bool enabled { get { return playing; } set { playing = value; } }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
        public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
        public float normalizedSpeed { get { return length > 0f ? speed / length : 0f; } set { speed = value * length; } }
    }

    public class Animation : Behaviour, IEnumerable, ITicking, IActivation
    {
        List<AnimationState> states = new List<AnimationState>();
        AnimationClip _clip;
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool animatePhysics { get; set; }
        public AnimationClip clip { get { return _clip; } set { _clip = value; if (value != null && this[value.name] == null) AddClip(value, value.name); } }

        internal override void ResetState()
        {
            base.ResetState();
            states = states.Select(s => new AnimationState { name = s.name, clip = s.clip, speed = s.speed, wrapMode = s.wrapMode }).ToList();
        }

        public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }
        public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
        public int GetClipCount() { return states.Count; }
        public AnimationClip GetClip(string name) { return this[name]?.clip; }
        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            states.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip != null ? clip.wrapMode : WrapMode.Default });
        }
        public void RemoveClip(string clipName) { states.RemoveAll(s => s.name == clipName); }

        public bool isPlaying { get { return states.Any(s => s.playing); } }
        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.playing; }

        public bool Play() { return _clip != null && Play(_clip.name); }
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = this[animation];
            if (s == null || !isActiveAndEnabled) return false;
            // Every other state is stopped and rewound whatever the PlayMode, where Unity's
            // StopSameLayer stops only states on the same layer.
            foreach (AnimationState o in states) if (o != s) { o.playing = false; o.time = 0f; }
            if (!s.playing) s.time = 0f;
            s.playing = true;
            MediaClock.Add(this);
            return true;
        }
        /// <summary>
        /// Plays at once with no fade and leaves weight unchanged, where Unity blends in over
        /// fadeLength.
        /// </summary>
        public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) { Play(animation, mode); }
        public void Stop() { foreach (AnimationState s in states) { s.playing = false; s.time = 0f; } }
        public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.playing = false; s.time = 0f; } }
        public void Rewind() { foreach (AnimationState s in states) s.time = 0f; }
        public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0f; }
        public void Sample() { }

        void IActivation.Activated(bool on)
        {
            if (!on) Stop();
            else if (playAutomatically) Play();
        }

        bool ITicking.Tick(float dt, float udt)
        {
            if (destroyed) return false;
            if (!isActiveAndEnabled) { Stop(); return false; }
            foreach (AnimationState s in states.Where(s => s.playing))
            {
                s.time += dt * s.speed;
                WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
                // PingPong wraps like Loop, restarting from 0 instead of running back, unlike
                // Unity.
                if ((w == WrapMode.Loop || w == WrapMode.PingPong) && s.length > 0f) s.time %= s.length;
                else if (w != WrapMode.ClampForever && s.time >= s.length) { s.playing = false; s.time = 0f; }
            }
            return isPlaying;
        }
    }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
}
