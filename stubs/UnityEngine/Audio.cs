// Stand-in for Unity's audio: nothing sounds; what would play is written through Debug.Log.
namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        [field: SerializeField] public float volume { get; set; } = 1;

        /// <summary>
        /// Only logs here, unlike Unity, which plays the clip through the source.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => Debug.Log(System.FormattableString.Invariant($"{gameObject.name} plays {clip.name} at {volume * volumeScale}"));
        public void Stop() => Debug.Log(gameObject.name + " stops");
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}
