/*
 * Plays the first clip in the list whose name matches, once, through the audio source; an unknown
 * name plays nothing.
 */
using UnityEngine;

namespace StartScene
{
    public class AudioManager : Singleton<AudioManager>
    {
        public AudioSource audioSource;
        public AudioClip[] clips;

        public void PlayAudioEffect(string clipName, float volume = 1)
        {
            foreach (AudioClip clip in clips)
            {
                if (clip.name == clipName)
                {
                    audioSource.PlayOneShot(clip, volume);
                    return;
                }
            }
        }
    }
}
