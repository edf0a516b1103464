/*
 * UI toggle that plays or stops a looping environment sound. InitializeComponents fills the label,
 * gives the AudioSource the sound's clip, wraps it in an AudioToggleCommand and starts listening
 * to the Toggle. Turning the toggle on plays the sound and enables the SelectableView; turning it
 * off stops the sound and disables the view.
 */
using AudioSystem.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Audio
{
    [RequireComponent(typeof(Toggle))]
    [RequireComponent(typeof(AudioSource))]
    public class AudioToggle : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI audioName;
        [SerializeField]
        private SelectableView selectableView;
        
        private AudioSource audioSource;
        private ToggleCommandContext toggleCommandContext;
        private Toggle toggle;
        
        /// <summary>
        /// Must run before the toggle is used: the listener and the command context exist only
        /// after this call.
        /// </summary>
        public void InitializeComponents(EnvironmentSound environmentSound)
        {
            audioName.text = environmentSound.SoundName;
            
            audioSource = GetComponent<AudioSource>();
            audioSource.clip = environmentSound.SoundAudio;
            
            toggleCommandContext = new ToggleCommandContext(new AudioToggleCommand(audioSource));
            
            toggle = GetComponent<Toggle>();
            toggle.onValueChanged.AddListener(OnToggleValueChanged);
            
            audioSource.loop = true;
        }
        
        private void OnToggleValueChanged(bool value)
        {
            if (value == false)
            {
                toggleCommandContext.Disable();
                selectableView.Disable();
                return;
            }

            toggleCommandContext.Enable();
            selectableView.Enable();
        }

        private void OnDestroy()
        {
            toggle.onValueChanged.RemoveAllListeners();
        }
    }
}
