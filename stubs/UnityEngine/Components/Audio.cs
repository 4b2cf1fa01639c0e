// Stand-in for Unity's AudioSource: state only, nothing is heard.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        // Playing from Play/PlayDelayed until Stop/Pause (clips never run out: there is no sound to end).
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void PlayDelayed(float delay) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }
}
