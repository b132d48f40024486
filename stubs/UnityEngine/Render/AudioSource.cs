// Stand-in for UnityEngine.AudioSource (Unity is not available here): remembers its volume; no sound.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1;

        public void Play() { }
    }
}
