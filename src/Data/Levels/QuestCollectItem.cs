/*
 * Turns the object into a pickup that fires when a collider whose tag contains "Player" enters. It
 * switches off its guide arrow if it has one, shows a popup for 2 seconds, records the item and
 * plays a sound. It then deactivates itself, so it is collected only once.
 */
using VallaTra.Game;
using VallaTra.Sound;
using VallaTra.Utils;
using UnityEngine;


namespace VallaTra.Data.Levels
{
    public class QuestCollectItem : MonoBehaviour
    {
        [SerializeField] bool localized;
        [SerializeField] string itemName;
        [SerializeField] string soundOnCollect;
        [SerializeField] Color popupColor;
        [SerializeField] string popupString = "+1";
        private PopupController popupController;



        void Start()
        {
            popupController = FindObjectOfType<PopupController>();
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.tag.Contains("Player"))
            {
                IArrowTarget arrowTarget = GetComponent<IArrowTarget>();
                if (arrowTarget != null)
                {
                    arrowTarget.IsActive = false;
                }
                if (localized)
                {
                    // When localized is set, popupString is a localization key instead of the text
                    // that is shown.
                    popupController.Show(transform.position, LocalizationService.Instance.GetTextByKey(popupString), popupColor, 2f);
                }
                else
                {
                    popupController.Show(transform.position, popupString, popupColor, 2f);
                }
                GameState.instance.GotItem(itemName);
                SoundController.Instance.Play(soundOnCollect, 1f, 1f);
                gameObject.SetActive(false);
            }
        }
    }
}
