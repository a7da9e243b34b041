// Stand-in for Unity's audio (AudioClip, AudioSource): no sound device; a source keeps its clip and
// volume and plays nothing.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        public void Play() => PlayOneShot(clip);
        public void PlayOneShot(AudioClip c)
        {
            if (c == null) Debug.LogWarning("PlayOneShot was called with a null AudioClip on " + name);
        }
    }
}
