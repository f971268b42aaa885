/*
 * Makes an object that breaks when a collider whose tag contains "Destroyer" reaches it. It
 * records the item, can show a "+1" popup and plays a sound. It then gains a Rigidbody, is knocked
 * away, and is hidden after three seconds.
 */
using VallaTra.Game;
using VallaTra.Sound;
using VallaTra.Utils;
using System.Collections;
using UnityEngine;


namespace VallaTra.Data.Levels
{
    public class QuestDestroyItem : MonoBehaviour
    {
        [SerializeField] bool showPopup = true;
        [SerializeField] string itemName;
        [SerializeField] string soundOnCollect;
        [SerializeField] Color popupColor;
        private PopupController popupController;

        private bool destroyed;


        void Start()
        {
            popupController = FindObjectOfType<PopupController>();
            destroyed = false;
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.tag.Contains("Destroyer"))
            {
                // destroyed makes the hit count once, even if more trigger contacts follow while
                // the object flies off.
                if (destroyed) { return; }
                IArrowTarget arrowTarget = GetComponent<IArrowTarget>();
                if (arrowTarget != null)
                {
                    arrowTarget.IsActive = false;
                }
                if (showPopup)
                {
                    popupController.Show(transform.position, "+1", popupColor, 2f);
                }
                GameState.instance.GotItem(itemName);
                SoundController.Instance.Play(soundOnCollect, 1f, 1f);

                Rigidbody rb = gameObject.AddComponent<Rigidbody>();
                // This is an impulse of 20 along the direction from the object to a point 2 units
                // above the destroyer.
                rb.AddForce((other.transform.position + Vector3.up * 2 - transform.position).normalized * 20, ForceMode.Impulse);
                destroyed = true;
                StartCoroutine(DisableAfter(3f, rb));
            }
        }

        IEnumerator DisableAfter(float delay, Rigidbody rb)
        {
            yield return new WaitForSeconds(delay);
            if (rb != null)
            {
                gameObject.SetActive(false);
            }
        }

        private void OnDisable()
        {
            // Cancels a pending DisableAfter if the object is disabled first.
            StopAllCoroutines();
        }
    }
}
