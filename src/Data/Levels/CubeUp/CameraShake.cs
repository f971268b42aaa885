namespace VallaTra.Data.Levels.CubeUp
{
    using System.Collections;
    using UnityEngine;

    /// <summary>
    /// Part of the CubeUp mini-game: the camera shake.
    /// GameManager calls Init when a round starts.
    /// </summary>
    public class CameraShake : MonoBehaviour
    {
        public float duration = 0.5f;
        public float magnitude = 0.3f;

        private Vector3 restPosition;

        private void Awake()
        {
            restPosition = transform.localPosition;
        }

        /// <summary>
        /// Readies this part for a new round: a shake still running stops and the camera rests.
        /// </summary>
        public void Init()
        {
            StopAllCoroutines();
            transform.localPosition = restPosition;
        }

        /// <summary>
        /// Shakes the camera for duration seconds, then puts it back at rest.
        /// </summary>
        public void Shake()
        {
            StartCoroutine(Shaking());
        }

        private IEnumerator Shaking()
        {
            for (float time = 0; time < duration; time += Time.deltaTime)
            {
                transform.localPosition = restPosition + (Vector3)(Random.insideUnitCircle * magnitude);
                yield return null;
            }

            transform.localPosition = restPosition;
        }
    }
}
