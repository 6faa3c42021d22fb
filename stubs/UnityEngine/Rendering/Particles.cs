// Stand-in for UnityEngine's ParticleSystem, its MainModule and EmissionModule, MinMaxCurve, MinMaxGradient and
// ParticleSystemRenderer (the Unity engine is not available here): state only, no particles are drawn: a system
// plays for its duration in simulated time and stays alive while its last particles' lifetime runs.
using System.Linq;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }
    public enum ParticleSystemGradientMode { Color = 0, Gradient = 1, TwoColors = 2, TwoGradients = 3, RandomColor = 4 }
    public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }
    public enum ParticleSystemRenderMode { Billboard = 0, Stretch = 1, HorizontalBillboard = 2, VerticalBillboard = 3, Mesh = 4, None = 5 }

    public struct MinMaxCurve
    {
        public ParticleSystemCurveMode mode { get; set; }
        public float constant { get { return constantMax; } set { constantMax = value; } }
        public float constantMin { get; set; }
        public float constantMax { get; set; }
        public float curveMultiplier { get; set; }
        public MinMaxCurve(float constant) : this() { mode = ParticleSystemCurveMode.Constant; constantMin = constantMax = constant; curveMultiplier = 1f; }
        public MinMaxCurve(float min, float max) : this() { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; curveMultiplier = 1f; }
        public float Evaluate(float time) { return Evaluate(time, 1f); }
        /// <summary>
        /// Curve modes return constantMax here, where Unity evaluates the curves at the given time.
        /// </summary>
        public float Evaluate(float time, float lerpFactor) { return mode == ParticleSystemCurveMode.TwoConstants ? Mathf.Lerp(constantMin, constantMax, lerpFactor) : constantMax; }
        public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
    }

    public struct MinMaxGradient
    {
        public ParticleSystemGradientMode mode { get; set; }
        public Color color { get { return colorMax; } set { colorMax = value; } }
        public Color colorMin { get; set; }
        public Color colorMax { get; set; }
        public MinMaxGradient(Color color) : this() { mode = ParticleSystemGradientMode.Color; colorMin = colorMax = color; }
        public MinMaxGradient(Color min, Color max) : this() { mode = ParticleSystemGradientMode.TwoColors; colorMin = min; colorMax = max; }
        /// <summary>
        /// Returns colorMax for any time and mode, unlike Unity, which samples the gradient.
        /// </summary>
        public Color Evaluate(float time) { return colorMax; }
        public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
    }

    public class ParticleSystemRenderer : Renderer
    {
        public ParticleSystemRenderMode renderMode { get; set; }
        public Mesh mesh { get; set; }
        public Material trailMaterial { get; set; }
        public float minParticleSize { get; set; }
        public float maxParticleSize { get; set; } = 0.5f;
    }

    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component, ITicking, IActivation
    {
        // Module settings, read and written through the module structs as Unity's are.
        internal float duration = 5f, simulationSpeed = 1f, startDelay, gravityModifier, rateMultiplier = 1f;
        internal bool loop = true, playOnAwake = true, useUnscaledTime, emissionEnabled = true;
        internal int maxParticles = 1000;
        internal MinMaxGradient startColor = Color.white;
        internal MinMaxCurve startLifetime = 5f, startSpeed = 5f, startSize = 1f, startRotation = 0f, rateOverTime = 10f, rateOverDistance = 0f;
        internal ParticleSystemSimulationSpace simulationSpace;

        bool playing, paused, emitting;
        float clock;          // simulated seconds the system has run
        float aliveUntil;     // clock value at which the last emitted particle dies
        int emitted;

        internal override void ResetState() { playing = paused = emitting = false; time = clock = aliveUntil = 0f; emitted = 0; }

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        public float time { get; set; }
        public bool isPlaying { get { return playing && !paused; } }
        public bool isPaused { get { return paused; } }
        public bool isEmitting { get { return playing && !paused && emitting; } }
        public bool isStopped { get { return !playing && !paused && !Alive; } }
        /// <summary>
        /// This is an estimate from the emitted total, capped at maxParticles and at least 1 while
        /// alive; it does not fall as particles die, unlike Unity's live count.
        /// </summary>
        public int particleCount { get { return Alive ? Mathf.Max(1, Mathf.Min(maxParticles, emitted)) : 0; } }
        bool Alive { get { return emitting && playing || aliveUntil > clock; } }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren && gameObject != null ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { foreach (ParticleSystem ps in Systems(withChildren)) ps.PlayOne(); }
        void PlayOne()
        {
            if (gameObject == null || !gameObject.activeInHierarchy) return;
            if (!playing || !emitting) time = 0f;
            playing = true; paused = false; emitting = true;
            MediaClock.Add(this);
        }
        public void Stop() { Stop(true, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (ps.emitting && ps.playing) ps.aliveUntil = Mathf.Max(ps.aliveUntil, ps.clock + ps.startLifetime.constantMax);
                ps.playing = ps.paused = ps.emitting = false; ps.time = 0f;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) ps.ClearOne();
            }
        }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { foreach (ParticleSystem ps in Systems(withChildren)) if (ps.playing) ps.paused = true; }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { foreach (ParticleSystem ps in Systems(withChildren)) ps.ClearOne(); }
        void ClearOne() { aliveUntil = clock; emitted = 0; }
        public void Emit(int count)
        {
            if (count <= 0) return;
            emitted += count;
            aliveUntil = Mathf.Max(aliveUntil, clock + startLifetime.constantMax);
            MediaClock.Add(this);
        }
        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren) { return Systems(withChildren).Any(ps => ps.Alive); }
        public void Simulate(float t) { Simulate(t, true, true); }
        public void Simulate(float t, bool withChildren, bool restart)
        {
            foreach (ParticleSystem ps in Systems(withChildren)) { if (restart) { ps.ResetState(); ps.playing = ps.emitting = true; } ps.paused = true; ps.Advance(t); }
        }

        void Advance(float dt)
        {
            clock += dt;
            if (!playing || !emitting) return;
            time += dt;
            // startDelay and rateOverDistance never affect emission in this stub, unlike Unity,
            // where the start delay holds back emission and distance travelled adds particles.
            if (emissionEnabled) emitted += Mathf.CeilToInt(rateOverTime.constantMax * rateMultiplier * dt);
            aliveUntil = Mathf.Max(aliveUntil, clock + startLifetime.constantMax);
            if (time >= duration)
            {
                if (loop && duration > 0f) time %= duration;
                else { emitting = false; time = duration; }
            }
        }

        void IActivation.Activated(bool on)
        {
            if (!on) { playing = paused = emitting = false; ClearOne(); }
            else if (playOnAwake) PlayOne();
        }

        bool ITicking.Tick(float dt, float udt)
        {
            if (destroyed) return false;
            if (gameObject == null || !gameObject.activeInHierarchy) { playing = paused = emitting = false; ClearOne(); return false; }
            if (paused) return false;
            Advance((useUnscaledTime ? udt : dt) * simulationSpeed);
            if (playing && !emitting && aliveUntil <= clock) playing = false;
            return playing || Alive;
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get { return ps.duration; } set { ps.duration = value; } }
            public bool loop { get { return ps.loop; } set { ps.loop = value; } }
            public bool playOnAwake { get { return ps.playOnAwake; } set { ps.playOnAwake = value; } }
            public MinMaxGradient startColor { get { return ps.startColor; } set { ps.startColor = value; } }
            public MinMaxCurve startLifetime { get { return ps.startLifetime; } set { ps.startLifetime = value; } }
            /// <summary>
            /// Setting it replaces the curve with a constant, while Unity keeps the curve mode and
            /// scales the curve by the value.
            /// </summary>
            public float startLifetimeMultiplier { get { return ps.startLifetime.constantMax; } set { ps.startLifetime = value; } }
            public MinMaxCurve startSpeed { get { return ps.startSpeed; } set { ps.startSpeed = value; } }
            public float startSpeedMultiplier { get { return ps.startSpeed.constantMax; } set { ps.startSpeed = value; } }
            public MinMaxCurve startSize { get { return ps.startSize; } set { ps.startSize = value; } }
            public float startSizeMultiplier { get { return ps.startSize.constantMax; } set { ps.startSize = value; } }
            public MinMaxCurve startRotation { get { return ps.startRotation; } set { ps.startRotation = value; } }
            public MinMaxCurve startDelay { get { return ps.startDelay; } set { ps.startDelay = value.constantMax; } }
            public float simulationSpeed { get { return ps.simulationSpeed; } set { ps.simulationSpeed = value; } }
            public MinMaxCurve gravityModifier { get { return ps.gravityModifier; } set { ps.gravityModifier = value.constantMax; } }
            public bool useUnscaledTime { get { return ps.useUnscaledTime; } set { ps.useUnscaledTime = value; } }
            public int maxParticles { get { return ps.maxParticles; } set { ps.maxParticles = value; } }
            public ParticleSystemSimulationSpace simulationSpace { get { return ps.simulationSpace; } set { ps.simulationSpace = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get { return ps.emissionEnabled; } set { ps.emissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return ps.rateOverTime; } set { ps.rateOverTime = value; } }
            /// <summary>
            /// This is a separate factor multiplied into the rate, starting at 1, whereas Unity's
            /// multiplier reads back the constant rate itself; with rateOverTime at 10, it gives 1
            /// here and 10 in Unity.
            /// </summary>
            public float rateOverTimeMultiplier { get { return ps.rateMultiplier; } set { ps.rateMultiplier = value; } }
            public MinMaxCurve rateOverDistance { get { return ps.rateOverDistance; } set { ps.rateOverDistance = value; } }
        }
    }
}
