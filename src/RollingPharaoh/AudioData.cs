using System.Collections.Generic;
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// Plays sound effects from Resources at "Audio/" plus the name. PlayAudio uses one shared
    /// source, so a new sound cuts the last one off; PlayAudioAsync plays on a source that is not
    /// playing, or on a new one, so its sounds overlap. Those sources belong to the scene.
    /// </summary>
    public static class AudioData
    {
        public const string AudioDir = "Audio/";

        private static AudioSource sharedSource;
        private static readonly List<AudioSource> asyncSources = new List<AudioSource>();

        public static void PlayAudio(string audioName)
        {
            if (sharedSource == null)
            {
                sharedSource = new GameObject("AudioData").AddComponent<AudioSource>();
                Object.DontDestroyOnLoad(sharedSource.gameObject);
            }
            Play(sharedSource, audioName);
        }

        public static AudioSource PlayAudioAsync(string audioName)
        {
            // Sources of an unloaded scene are gone and are dropped here.
            asyncSources.RemoveAll(item => item == null);
            var source = asyncSources.Find(item => !item.isPlaying);
            if (source == null)
            {
                source = new GameObject("AudioDataAsync").AddComponent<AudioSource>();
                asyncSources.Add(source);
            }
            Play(source, audioName);
            return source;
        }

        /// <summary>
        /// Stops the shared source, the sound of the last PlayAudio.
        /// </summary>
        public static void StopAudio()
        {
            if (sharedSource != null)
            {
                sharedSource.Stop();
            }
        }

        static void Play(AudioSource source, string audioName)
        {
            source.clip = Resources.Load<AudioClip>(AudioDir + audioName);
            source.Play();
        }
    }
}
