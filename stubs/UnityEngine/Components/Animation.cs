// Stand-in for Unity's Animation and Animator: state only, nothing moves (a played clip lasts 1 game second).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        public const float clipLength = 1f;
        private string clip;
        private float startTime;

        public bool isPlaying { get { return clip != null && Time.time - startTime < clipLength; } }

        public bool IsPlaying(string name) { return isPlaying && clip == name; }

        /// <summary>
        /// Any name plays and gives true here; Unity gives false when that clip cannot be played.
        /// </summary>
        public bool Play(string name)
        {
            clip = name;
            startTime = Time.time;
            return true;
        }

        public void Stop() { clip = null; }

        public void Stop(string name) { if (clip == name) clip = null; }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public float speed { get; set; } = 1f;

        public void SetInteger(string name, int value) { integers[name] = value; }

        public int GetInteger(string name) { return integers.TryGetValue(name, out int v) ? v : 0; }
    }
}
