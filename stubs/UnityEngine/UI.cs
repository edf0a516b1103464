// Stand-in for the Unity engine's UI, event system, TextMeshPro and DOTween (not their code): the
// members 001_UI's scripts use, behaving as those libraries do.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() => listeners.ToList().ForEach(l => l());
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 arg0) => listeners.ToList().ForEach(l => l(arg0));
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        /// <summary>
        /// True while the player's pointer rests on an object under a Canvas.
        /// </summary>
        public bool IsPointerOverGameObject() => Player.PointerOverUI;

        private void OnEnable() => current = this;
    }
}

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
    }

    public class ToggleGroup : MonoBehaviour
    {
        internal readonly List<Toggle> Toggles = new List<Toggle>();

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (var other in Toggles.Where(t => t != toggle && t.isOn).ToList())
                other.isOn = false;
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool m_IsOn;
        [SerializeField] private ToggleGroup m_Group;

        public ToggleEvent onValueChanged { get; } = new ToggleEvent();

        public ToggleGroup group
        {
            get => m_Group;
            set
            {
                m_Group?.Toggles.Remove(this);
                m_Group = value;
                JoinGroup();
            }
        }

        private void OnEnable() => JoinGroup();

        /// <summary>
        /// Unlike Unity, which registers only an active toggle and removes it from its group on
        /// disable, this stub joins from the group setter even while inactive and never leaves on
        /// disable.
        /// </summary>
        private void JoinGroup()
        {
            if (m_Group == null || m_Group.Toggles.Contains(this)) return;
            m_Group.Toggles.Add(this);
            if (m_IsOn) m_Group.NotifyToggleOn(this);
        }

        /// <summary>
        /// In an active group one toggle always stays on: switching the last one off keeps it on.
        /// </summary>
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (m_Group != null && m_Group.gameObject.activeInHierarchy && gameObject.activeInHierarchy &&
                    (m_IsOn || !m_Group.Toggles.Any(t => t.isOn)))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this);
                }

                onValueChanged.Invoke(m_IsOn);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // The event data is ignored here: Unity's toggle reacts only to the left button and
            // also requires the toggle to be interactable, while this stub flips any active,
            // enabled toggle.
            if (gameObject.activeInHierarchy && enabled) isOn = !isOn;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            // As with the toggle, Unity's left-button and interactable checks are absent here.
            if (gameObject.activeInHierarchy && enabled) onClick.Invoke();
        }
    }

    public class Image : MonoBehaviour
    {
        [field: SerializeField] public Sprite sprite { get; set; }
        [field: SerializeField] public Color color { get; set; } = new Color(1, 1, 1);
    }

    public class VerticalLayoutGroup : MonoBehaviour
    {
    }
}

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        [SerializeField] private string m_text = "";

        /// <summary>
        /// The setter asks isActiveAndEnabled, as the engine's does, so it throws off the main thread.
        /// </summary>
        public string text
        {
            get => m_text;
            set
            {
                _ = isActiveAndEnabled;
                m_text = value;
            }
        }

        public void SetText(string sourceText, bool syncTextInputBox = true) => text = sourceText;
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Turns the transform to the given Euler angles over the duration by the shortest way,
        /// easing out as DOTween's default ease does; run by the player's frames.
        /// </summary>
        public static void DORotate(this Transform target, Vector3 endValue, float duration)
        {
            // Returns nothing, unlike DOTween, which returns the tween so callers can chain or
            // kill it.
            var from = target.rotation;
            var to = Quaternion.Euler(endValue.x, endValue.y, endValue.z);
            float elapsed = 0;
            Player.AddTween(() =>
            {
                elapsed += Time.deltaTime;
                float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
                if (target) target.rotation = Quaternion.Slerp(from, to, t * (2 - t));
                return t < 1 && target;
            });
        }
    }
}
