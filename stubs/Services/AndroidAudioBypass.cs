// Stand-in for the low-latency Android audio plug-in: a source that holds a clip and writes a line
// naming it when played.
using UnityEngine;

namespace AndroidAudioBypass
{
    [System.Serializable]
    public class BypassAudioSource
    {
        public AudioClip clip;

        public void Play()
        {
            System.Console.WriteLine("sound: " + clip?.name);
        }
    }
}
