/*
 * Toggle for a single route: InitializeComponents stores the route id and shows it as text, and
 * turning the toggle on publishes a ByRouteId RouteMessage with that id. In Awake it joins a
 * ToggleGroup on its parent when there is one, so that only one route toggle in the group is on at
 * a time.
 */
using BaseComponents.Observer;
using RouteSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Route
{
    [RequireComponent(typeof(Toggle))]
    public class RouteToggle : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI routeNumberText;
        
        /// <summary>
        /// Stays 0 until InitializeComponents runs.
        /// </summary>
        private int routeNumber;
        private Toggle toggle;

        private void Awake()
        {
            toggle = GetComponent<Toggle>();
            toggle.onValueChanged.AddListener(OnToggleValueChanged);

            var toggleGroup = transform.parent.GetComponent<ToggleGroup>();
            if (toggleGroup)
            {
                toggle.group = toggleGroup;
            }
        }

        public void InitializeComponents(int routeId)
        {
            routeNumber = routeId;
            routeNumberText.text = routeId.ToString();
        }

        private void OnToggleValueChanged(bool value)
        {
            if (value == false)
            {
                return;
            }
            
            MessageBus.Publish(new RouteMessage(ERouteCommandType.ByRouteId, routeNumber));
        }

        public void OnDestroy()
        {
            toggle.onValueChanged.RemoveAllListeners();
        }
    }
}
