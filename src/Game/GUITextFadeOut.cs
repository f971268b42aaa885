/*
 * Shows a text message and then fades it out. Write fades over game time and WriteRealtime over
 * unscaled time. Each new message stops the running fade, so the new text starts fully opaque.
 * Reset hides the message at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace VallaTra.Game
{
    public class GUITextFadeOut : MonoBehaviour
    {
        [SerializeField] private Text textUI;
        [SerializeField] private GameObject objectToFade;

        public void WriteRealtime(string text)
        {
            objectToFade.SetActive(true);
            textUI.text = text;
            // Cancels a fade that would otherwise hide the new text partway through.
            StopAllCoroutines();
            StartCoroutine(FadeOutRealtime());
        }
    
        public void Write(string text)
        {
            objectToFade.SetActive(true);
            textUI.text = text;
            StopAllCoroutines();
            StartCoroutine(FadeOut());
        }

        private IEnumerator FadeOutRealtime()
        {
            // Only alpha changes; the text keeps its color.
            textUI.color = new Color(textUI.color.r, textUI.color.g, textUI.color.b, 1);
            float fadeStep = 0.01f;
            float timeStep = 0.5f;
            WaitForSecondsRealtime wfs = new WaitForSecondsRealtime(timeStep);
            // Realtime waits ignore Time.timeScale, so this fade also runs while the game is
            // paused: the text shows for 4 seconds, then fades in 100 steps of 0.5 seconds, about
            // 50 seconds in all.
            yield return new WaitForSecondsRealtime(4);
            for (float step = 0; step < 1; step += fadeStep)
            {
                textUI.color = new Color(textUI.color.r, textUI.color.g, textUI.color.b, 1-step);
                yield return wfs;
            }

            objectToFade.SetActive(false);
        }

        internal void Reset()
        {
            objectToFade.SetActive(false);
        }

        private IEnumerator FadeOut()
        {
            textUI.color = new Color(textUI.color.r, textUI.color.g, textUI.color.b, 1);
            float fadeStep = 0.01f;
            float timeStep = 0.04f;
            WaitForSeconds wfs = new WaitForSeconds(timeStep);
            // 100 steps of 0.01 alpha, one every 0.04 seconds, fade the text in about 4 seconds;
            // float rounding may add one last step.
            for (float step = 0; step < 1; step += fadeStep)
            {
                textUI.color = new Color(textUI.color.r, textUI.color.g, textUI.color.b, 1-step);
                yield return wfs;
            }

            objectToFade.SetActive(false);
        }
    }
}
