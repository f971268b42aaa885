using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace VallaTra.Game
{
    /// <summary>
    /// Shows one floating text at a world position; a new popup replaces the one still shown.
    /// </summary>
    public class PopupController : MonoBehaviour
    {
        [SerializeField] private Text popupText;

        public void Show(Vector3 position, string text, Color color, float time, float scale = 1f)
        {
            StopAllCoroutines();
            popupText.text = text;
            popupText.color = color;
            popupText.transform.position = position;
            popupText.transform.localScale = Vector3.one * scale;
            popupText.gameObject.SetActive(true);
            StartCoroutine(FloatAndHide(time));
        }

        /// <summary>
        /// The text rises one unit a second of game time and hides after the given time.
        /// </summary>
        private IEnumerator FloatAndHide(float time)
        {
            float shown = 0f;
            while (shown < time)
            {
                yield return null;
                shown += Time.deltaTime;
                popupText.transform.position += Vector3.up * Time.deltaTime;
            }
            popupText.gameObject.SetActive(false);
        }
    }
}
