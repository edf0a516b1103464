/*
 * Animates a loading label by appending up to three dots to its starting text, one every timeDelay
 * seconds, then restoring the starting text and repeating. The loop runs until the object is
 * destroyed, when the coroutine is stopped.
 */
using System.Collections;
using TMPro;
using UnityEngine;

namespace UI
{
    public class LoadingWindow : MonoBehaviour
    {
        private const string AnimatedSymbol = ".";
        private const int MaxSymbols = 3;

        [SerializeField] private TextMeshProUGUI text;
        [SerializeField, Min(0)] private float timeDelay = 0.1f;

        private Coroutine currentRoutine;
        private string defaultText;

        private void Awake()
        {
            // The text at Awake is the base that every cycle restores.
            defaultText = text.text;
            currentRoutine = StartCoroutine(AnimateText());
        }

        private IEnumerator AnimateText()
        {
            while (true)
            {
                for (int i = 0; i < MaxSymbols; i++)
                {
                    text.text += AnimatedSymbol;
                    // WaitForSecondsRealtime ignores Time.timeScale, so the dots keep moving while
                    // the game is paused; with the default 0.1 seconds one full cycle takes 0.3
                    // seconds.
                    yield return new WaitForSecondsRealtime(timeDelay);
                }
                // The next pass appends a dot in the same frame, so "Loading" becomes "Loading."
                // with no visible bare frame.
                text.text = defaultText;
            }
        }

        private void OnDestroy()
        {
            if(currentRoutine != null) StopCoroutine(currentRoutine);
        }
    }
}
