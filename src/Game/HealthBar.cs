/*
 * World-space health bar on a child of an animal bot. Start takes the AnimalBotBase from the
 * parent and subscribes to HealthChanged. Each change scales the pivot's x by current over max
 * health, clamped to 0..1, e.g. 30 of 120 gives 0.25. While any camera renders it, the bar turns
 * toward the main camera every frame.
 */
using UnityEngine;

namespace VallaTra.Game
{
    public class HealthBar : MonoBehaviour
    {
        [SerializeField]
        private Transform pivotTransform;

        private AnimalBotBase animal;

        private bool lookOnCamera;

        private Transform mainCameraTr;

        private void Start()
        {
            animal = transform.parent.gameObject.GetComponent<AnimalBotBase>();
            animal.HealthChanged += Animal_HealthChanged;
            mainCameraTr = Camera.main.transform;
        }

        private void Animal_HealthChanged()
        {
            pivotTransform.localScale = new Vector3(Mathf.Clamp01(animal.CurrHealth / animal.MaxHealth), 1f, 1f);
        }

        private void OnDestroy()
        {
            // Unsubscribes so the animal's event no longer points at a destroyed bar.
            animal.HealthChanged -= Animal_HealthChanged;
        }

        private void Update()
        {
            if (lookOnCamera)
            {
                transform.LookAt(mainCameraTr);
            }
        }

        private void OnBecameVisible()
        {
            lookOnCamera = true;
        }

        private void OnBecameInvisible()
        {
            lookOnCamera = false;
        }
    }
}
