/*
 * Keeps an Image sprite, and optionally a text label, in step with a Toggle's state. It listens to
 * the Toggle's value changes from Start and applies the current state at once, so the visuals are
 * right before the first change.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class ToggleImageChanger : MonoBehaviour
    {
        [SerializeField] private Toggle toggle;
        [SerializeField] private Image targetImage;
        [SerializeField] private Sprite onSprite;
        [SerializeField] private Sprite offSprite;
        [SerializeField] private TMP_Text text;
        [SerializeField] private string onText;
        [SerializeField] private string offText;


        private void Start()
        {
            toggle.onValueChanged.AddListener(OnToggleChanged);
            // Without this call the image would show whatever was set in the scene until the user
            // first changed the toggle.
            OnToggleChanged(toggle.isOn);
        }

        private void OnToggleChanged(bool isOn)
        {
            targetImage.sprite = isOn ? onSprite : offSprite;
            
            // The label is optional; when no TMP_Text is assigned only the sprite changes.
            if (text)
            {
                text.text = isOn ? onText : offText;
            }
        }

        private void OnDestroy()
        {
            toggle.onValueChanged.RemoveListener(OnToggleChanged);
        }
    }
}
