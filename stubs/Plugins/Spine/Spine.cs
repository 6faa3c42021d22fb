// Stand-in for the Spine runtime (spine-csharp, not available from a registry here): Skeleton, Skin, Animation, AnimationState and TrackEntry as state only, no skeleton data and no posing.
using System;
using System.Collections.Generic;
using System.Text;

namespace Spine
{
    public class Skin
    {
        public string Name { get; private set; }
        public Skin(string name) { Name = name; }
        public override string ToString() { return Name; }
    }

    public class Animation
    {
        public string Name { get; private set; }
        public Animation(string name) { Name = name; }
        public override string ToString() { return Name; }
    }

    public class Skeleton
    {
        internal object owner;
        public float A { get; set; } = 1;
        public Skin Skin { get; private set; }

        // No skeleton data here, so any skin name is taken.
        public void SetSkin(string skinName) { Skin = skinName == null ? null : new Skin(skinName); }
        // No slots here: nothing to reset.
        public void SetSlotsToSetupPose() { }
    }

    public class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public float TrackTime { get; set; }
        public override string ToString() { return Animation == null ? "<none>" : Animation.Name; }
    }

    public class AnimationState
    {
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        // Without skeleton data every name but "<none>" (what ToString gives for an empty state) counts as found.
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            if (animationName == null) throw new ArgumentNullException("animationName", "animationName cannot be null.");
            if (animationName == "<none>") throw new ArgumentException("Animation not found: " + animationName, "animationName");
            while (tracks.Count <= trackIndex) tracks.Add(null);
            var entry = new TrackEntry { TrackIndex = trackIndex, Animation = new Animation(animationName), Loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        public void ClearTrack(int trackIndex) { if (trackIndex < tracks.Count) tracks[trackIndex] = null; }

        public TrackEntry GetCurrent(int trackIndex) { return trackIndex < tracks.Count ? tracks[trackIndex] : null; }

        public void Update(float delta)
        {
            foreach (TrackEntry e in tracks) if (e != null) e.TrackTime += delta;
        }

        // Posing is not simulated: answers whether any track has an animation to apply.
        public bool Apply(Skeleton skeleton) { return tracks.Exists(e => e != null); }

        public override string ToString()
        {
            var sb = new StringBuilder();
            foreach (TrackEntry e in tracks)
            {
                if (e == null) continue;
                if (sb.Length > 0) sb.Append(", ");
                sb.Append(e.ToString());
            }
            return sb.Length == 0 ? "<none>" : sb.ToString();
        }
    }
}
