/*
 * Switches the attached Image between its original sprite and color and a serialized "enabled"
 * pair. Enable applies the serialized pair and Disable restores the values remembered in Awake, so
 * both calls depend on Awake having run first.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [RequireComponent(typeof(Image))]
    public class SelectableView : MonoBehaviour
    {
        private Sprite defaultSprite;
        private Color defaultColor;

        [SerializeField] private Sprite enabledSprite;
        [SerializeField] private Color enabledColor;
        
        private Image currentImage;

        private void Awake()
        {
            currentImage = GetComponent<Image>();
            // Remembering both sprite and color lets Disable undo Enable exactly, even if only one
            // of them differs.
            defaultSprite = currentImage.sprite;
            defaultColor = currentImage.color;
        }

        public void Enable()
        {
            currentImage.sprite = enabledSprite;
            currentImage.color = enabledColor;
        }

        public void Disable()
        {
            currentImage.sprite = defaultSprite;
            currentImage.color = defaultColor;
        }
    }
}
