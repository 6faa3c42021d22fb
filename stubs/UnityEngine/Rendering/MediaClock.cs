// Stand-in for the time-keeping Unity's native animation, audio, video and particle systems do
// (the Unity engine is not available here): state only, advanced once a frame from the simulated clock.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // A component that advances its own state each frame; Tick returns false once it needs no more ticks.
    internal interface ITicking { bool Tick(float deltaTime, float unscaledDeltaTime); }

    // Called with true when a component becomes enabled and active, false when it stops being so.
    internal interface IActivation { void Activated(bool on); }

    // Ticks the live media components once a frame, after Update (where Unity evaluates animators).
    internal static class MediaClock
    {
        static readonly List<ITicking> live = new List<ITicking>();

        internal static void Add(ITicking c) { if (!live.Contains(c)) live.Add(c); }
        internal static void Reset() { live.Clear(); }

        internal static void Tick()
        {
            float dt = Time.deltaTime, udt = Time.unscaledDeltaTime;
            foreach (ITicking c in live.ToList())
            {
                bool keep;
                try { keep = c.Tick(dt, udt); }
                catch (Exception ex) { Debug.LogException(ex); keep = false; }
                if (!keep) live.Remove(c);
            }
        }
    }
}
