/*
 * A room selection toggle that shows a room's sprite and label and reports its ERoomName to
 * subscribers when the user clicks it on. Initialize must run after Awake, because it uses the
 * TogglePointerClick found there; AddListener then links the pointer callback to the room
 * handlers, and RemoveAllListeners cuts that link.
 */
using System;
using Rooms;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UI.ViewControl
{
    [RequireComponent(typeof(TogglePointerClick))]
    public class RoomToggle : MonoBehaviour
    {
        public ERoomName RoomName { get; set; }
        private TogglePointerClick pointerClick;
        private Action<ERoomName> onTogglePress;

        [SerializeField] private Image background;
        [SerializeField] private Image checkMark;
        [SerializeField] private TextMeshProUGUI text;

        private void Awake()
        {
            pointerClick = GetComponent<TogglePointerClick>();
        }

        public void Initialize(ToggleGroup toggleGroup, ERoomName roomName, Sprite sprite, string name)
        {
            pointerClick.SetToggleGroup(toggleGroup);
            RoomName = roomName;
            background.sprite = sprite;
            // The same sprite fills both the background and the check mark, so the checked state
            // differs only in how the Toggle shows its check mark.
            checkMark.sprite = sprite;
            text.text = name;
        }

        public void AddListener(Action<ERoomName> handler)
        {
            onTogglePress += handler;
            // Each AddListener call also attaches TogglePress to the pointer callback.
            pointerClick.OnTogglePress += TogglePress;
        }

        private void TogglePress(bool isOn)
        {
            // Clicks that turn the toggle off are ignored, so subscribers hear only about the room
            // being selected.
            if (!isOn) return;
            onTogglePress?.Invoke(RoomName);
        }

        public void RemoveAllListeners()
        {
            // Detaches TogglePress from the pointer click, so later clicks no longer reach
            // onTogglePress handlers.
            pointerClick.OnTogglePress = null;
        }

        public void SetToggleStatus(bool isOn)
        {
            // Goes through SetToggleStatusExternal, which changes isOn without raising the press
            // callback.
            pointerClick.SetToggleStatusExternal(isOn);
        }
    }
}
