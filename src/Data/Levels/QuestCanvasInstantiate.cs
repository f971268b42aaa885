/*
 * Runs a button panel that, when pressed, drops an item near the player and records it as
 * obtained. Start localizes the label, replaces any button listeners with its own and then hides
 * the panel; other code shows it through ActivateCanvas.
 */
using VallaTra.Game;
using VallaTra.Sound;
using VallaTra.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace VallaTra.Data.Levels
{
    public class QuestCanvasInstantiate : MonoBehaviour
    {
        public string soundOnInstantiate;
        public LayerMask mask;
        public string itemName;
        public string localizationText;
        public GameObject instantiateObj;
        public GameObject[] instantiateRandomObj;
        public Button button;
        public Text buttonText;

        private Transform player;
        void Start()
        {
            buttonText.text = LocalizationService.Instance.GetTextByKey(localizationText);
            player = GameState.instance.player.transform;
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() =>
            {
                RaycastHit hit = new RaycastHit();
                // Adding a sign of ±0.5 to xOffset puts the spot 0.5 to 1.5 units to one side of
                // the player, one unit ahead and 0.2 below. For example, xOffset 0.3 gives 0.8 to
                // the right.
                float xOffset = Random.Range(-1f, 1f);
                float sign = xOffset > 0 ? 0.5f : -.5f;
                Vector3 groundPos = player.position + player.forward + player.right * (xOffset + sign) - Vector3.up * 0.2f;
                // The ray starts 2 units above that spot and searches 20 units down for ground on
                // mask; each spawned object gets a random yaw from 0 to 180 degrees.
                if (Physics.Raycast(new Ray(groundPos + Vector3.up * 2, -Vector3.up), out hit, 20, mask))
                {
                    if (instantiateObj != null)
                    {
                        Instantiate(instantiateObj, hit.point, Quaternion.Euler(0, Random.Range(0, 180f), 0));
                    }
                    if (instantiateRandomObj != null && instantiateRandomObj.Length > 0)
                    {
                        Instantiate(instantiateRandomObj[Random.Range(0, instantiateRandomObj.Length)], hit.point, Quaternion.Euler(0, Random.Range(0, 180f), 0));
                    }
                    GameState.instance.GotItem(itemName);
                    SoundController.Instance.Play(soundOnInstantiate, 1f, 1f);
                }
                else
                {
                    // With no ground hit, the item still counts only when there is no main object
                    // to place.
                    if (instantiateObj == null)
                    {
                        GameState.instance.GotItem(itemName);
                        SoundController.Instance.Play(soundOnInstantiate, 1f, 1f);
                    }
                }
            });

            ActivateCanvas(false);
        }


        public void ActivateCanvas(bool activate)
        {
            gameObject.SetActive(activate);
        }

    }
}
