// Stand-in for UnityEngine.AudioSource (Unity is not available here): remembers volume and whether it plays; no sound.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
    }
}
