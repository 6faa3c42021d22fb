// Stand-in for Spine.Unity (spine-unity runtime, not available from a registry here): SkeletonAnimation and SkeletonDataAsset, state only (animation per track, loop, skin, alpha, time scale), no rendering.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        public float defaultMix = 0.2f;
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1;
        public bool loop;
        public SpriteMaskInteraction maskInteraction = SpriteMaskInteraction.None;
        [SerializeField] private string _animationName;

        // Kept per instance: a copy made by Instantiate shares these objects with its original, and
        // the owner check makes the copy build its own, as Unity's non-serialized fields would.
        private Skeleton skel;
        private Spine.AnimationState state;

        public Skeleton skeleton { get { Initialize(false); return skel; } }
        public Skeleton Skeleton { get { return skeleton; } }
        public Spine.AnimationState AnimationState { get { Initialize(false); return state; } }

        // Setting it plays that animation on track 0 with the current loop setting; "" clears the track.
        public string AnimationName
        {
            get { var e = AnimationState.GetCurrent(0); return e == null ? null : e.Animation.Name; }
            set
            {
                Initialize(false);
                _animationName = value;
                if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
                else state.SetAnimation(0, value, loop);
            }
        }

        bool Valid { get { return skel != null && ReferenceEquals(skel.owner, this); } }

        // Builds a fresh skeleton and state and starts the inspector's animation on track 0.
        // The editor always assigns a data asset; one is made when none was set.
        public void Initialize(bool overwrite)
        {
            if (Valid && !overwrite) return;
            if (skeletonDataAsset == null) skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
            skel = new Skeleton { owner = this };
            state = new Spine.AnimationState();
            if (!string.IsNullOrEmpty(_animationName)) state.SetAnimation(0, _animationName, loop);
        }

        void Awake() { Initialize(false); }

        void Update() { Update(Time.deltaTime); }

        public void Update(float deltaTime)
        {
            if (!Valid) return;
            state.Update(deltaTime * timeScale);
            state.Apply(skel);
        }

        // Rendering only in Unity: nothing to draw here.
        public void LateUpdate() { }
    }
}
