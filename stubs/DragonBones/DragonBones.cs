// Stand-in for the DragonBones runtime's Unity armature (UnityArmatureComponent) and its Animation
// player: nothing is drawn; the animation played is recorded and one play lasts playDuration
// seconds of game time, so a play with a count ends (isPlaying turns false) and a looping one runs
// until stopped.
using UnityEngine;

namespace DragonBones
{
    public class UnityArmatureComponent : MonoBehaviour
    {
        public Animation animation { get; } = new Animation();
        private void Update() { animation.Advance(Time.deltaTime); }
    }

    public class Animation
    {
        /// <summary>Seconds one play of any animation takes (the art's timelines are not here).</summary>
        public float playDuration = 1f;
        private int playTimes;
        private float time;
        public string lastAnimationName { get; private set; }
        public bool isPlaying { get; private set; }

        /// <summary>A null name replays the last animation; playTimes 0 (or -1, the data's default) loops.</summary>
        public void Play(string animationName = null, int playTimes = -1)
        {
            if (animationName != null) lastAnimationName = animationName;
            this.playTimes = playTimes;
            time = 0f;
            isPlaying = true;
        }

        /// <summary>Stops the named animation, or whatever plays when the name is null.</summary>
        public void Stop(string animationName = null)
        {
            if (animationName == null || animationName == lastAnimationName) isPlaying = false;
        }

        internal void Advance(float dt)
        {
            if (!isPlaying || playTimes <= 0) return;
            time += dt;
            if (time >= playDuration * playTimes) isPlaying = false;
        }
    }
}
