/*
 * Quits the application when the Button on the same GameObject is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [RequireComponent(typeof(Button))]
    public class ExitButton : MonoBehaviour
    {
        private Button exitButton;

        private void Awake()
        {
            exitButton = GetComponent<Button>();
            exitButton.onClick.AddListener(Exit);
        }

        private void Exit()
        {
            Application.Quit();
        }

        private void OnDestroy()
        {
            // RemoveAllListeners drops only listeners added from code, including any added by
            // other scripts, not ones set in the Inspector.
            exitButton.onClick.RemoveAllListeners();
        }
    }
}
