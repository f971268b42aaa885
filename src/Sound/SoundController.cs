/*
 * Plays clips through a fixed pool of AudioSources, choosing the first source that is not playing.
 * Clips can be given directly or by name, looked up in a dictionary built in Awake. The static
 * Instance points at the last controller to run Awake.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VallaTra.Sound
{
    public class SoundController : MonoBehaviour
    {
        [SerializeField]
        AudioSource[] sources;
        [SerializeField]
        AudioClip[] sounds;

        Dictionary<string, AudioClip> soundDictionary;
        public static SoundController Instance;
        private void Awake()
        {
            Instance = this;
            soundDictionary = new Dictionary<string, AudioClip>();
            for (int i = 0; i < sounds.Length; i++)
            {
                // Clip names are the keys, so two clips with the same name make Dictionary.Add
                // throw.
                soundDictionary.Add(sounds[i].name, sounds[i]);
            }
        }

        public void Play(string sound, float volume = 1, float pitch = 1)
        {
            // When every source is busy, the sound is dropped.
            for (int i = 0; i < sources.Length; i++)
            {
                if (!sources[i].isPlaying)
                {
                    AudioClip clip;
                    // An unknown name leaves clip null, so nothing plays, but the search still
                    // stops at this source.
                    soundDictionary.TryGetValue(sound, out clip);
                    if (clip != null)
                    {
                        // The pitch stays on the source after the clip ends and carries into later
                        // plays through it.
                        sources[i].pitch = pitch;
                        sources[i].PlayOneShot(clip, volume);
                    }
                    break;
                }
            }
        }

        public void Play(AudioClip clip, float volume)
        {
            for (int i = 0; i < sources.Length; i++)
            {
                if (!sources[i].isPlaying)
                {
                    // Normal pitch, whatever the last call by name left on this source.
                    sources[i].pitch = 1;
                    sources[i].PlayOneShot(clip, volume);
                    break;
                }
            }
        }
    }
}
