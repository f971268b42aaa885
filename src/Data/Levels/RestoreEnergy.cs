/*
 * A pickup that fills the player's energy to MaxEnergy when the player enters its trigger. It also
 * shows a localized cyan popup 4 units ahead of the player and plays a sound. It then deactivates
 * itself, so it works once until reactivated.
 */
using UnityEngine;

using VallaTra.Game;

namespace VallaTra.Data.Levels
{
    public class RestoreEnergy : MonoBehaviour
    {
        private const string PLAYER_TAG = "Player";

        PopupController popup;

        void Start()
        {
            popup = FindObjectOfType<PopupController>();
        }

        private void OnTriggerEnter(Collider other)
        {
            // Matches any tag that contains the text Player.
            if (other.tag.Contains(PLAYER_TAG))
            {

                GameState.instance.player.Energy = GameState.instance.player.MaxEnergy;
                Transform player = GameState.instance.player.transform;
                popup.Show(player.position + player.forward * 4f, VallaTra.Utils.Singleton<LocalizationService>.Instance.GetTextByKey("energyFill"),
                Color.cyan, 2f, 0.7f);
                VallaTra.Sound.SoundController.Instance.Play("chpok", 1f, 1f);
                this.gameObject.SetActive(false);

            }
        }
    }
}
