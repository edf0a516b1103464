/*
 * IToggleCommand that plays its AudioSource on Enable and stops it on Disable; the constructor
 * rejects a null source with ArgumentNullException.
 */
using System;
using UnityEngine;

namespace UI.Audio
{
    public class AudioToggleCommand : IToggleCommand
    {
        private readonly AudioSource audioSource;
        
        public AudioToggleCommand(AudioSource audioSource)
        {
            this.audioSource = audioSource ?? throw new ArgumentNullException(nameof(audioSource));
        }
        
        public void Enable()
        {
            audioSource.Play();
        }
        
        public void Disable()
        {
            audioSource.Stop();
        }
    }
}
