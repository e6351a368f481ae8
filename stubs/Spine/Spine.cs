// Stand-in for the Spine runtime (Spine.AnimationState) and its Unity component
// (Spine.Unity.SkeletonAnimation): nothing is drawn; the animation set on each track is recorded.
using System.Collections.Generic;

namespace Spine
{
    /// <summary>What plays on a track (the real entry's Animation.Name is AnimationName here).</summary>
    public class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public string AnimationName { get; internal set; }
        public bool Loop { get; internal set; }
    }

    public class AnimationState
    {
        private readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return tracks[trackIndex] = new TrackEntry { TrackIndex = trackIndex, AnimationName = animationName, Loop = loop };
        }

        public TrackEntry GetCurrent(int trackIndex) { return tracks.TryGetValue(trackIndex, out var e) ? e : null; }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : UnityEngine.MonoBehaviour
    {
        public float timeScale = 1f;
        public bool loop;
        public AnimationState state { get; } = new AnimationState();
        public AnimationState AnimationState { get { return state; } }

        /// <summary>Setting a different name plays it on track 0 (looping as loop says).</summary>
        public string AnimationName
        {
            get { return state.GetCurrent(0)?.AnimationName; }
            set { if (value != AnimationName) state.SetAnimation(0, value, loop); }
        }
    }
}
