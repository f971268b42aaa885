/*
 * Links an animal bot to the food system: the body counts as food only after Dead is called.
 * Trigger enter and exit track whether the player overlaps it. Whichever comes second, Dead or the
 * player's entry, reports it found, so death and overlap may happen in either order. Eaten is
 * forwarded to the first non-null of three bot references.
 */
using UnityEngine;

namespace VallaTra.Game
{
	public class EatableBot : MonoBehaviour, IEatable
	{
        private const string TAG = "Player";

        public AnimalBot anBot;
        public AnimalBotCoward cowBot;
        public AnimalBotPeasful peBot;

        bool dead = false;
        bool playerInTrigger;

        private void OnEnable()
        {
            // Pooled objects are reused, so both flags reset on every enable.
            dead = false;
            playerInTrigger = false;
        }

        private void OnDisable()
        {
            // Reports lost on every disable, whether or not it was ever reported found.
            GameState.instance.foodController.FoodLost(this);
            playerInTrigger = false;
        }

        private void OnTriggerEnter(Collider other)
        {
                if (other.tag.Contains(TAG))
                {
                    playerInTrigger = true;
                    // A living bot only records the overlap; Dead reports it later if the player
                    // is still inside.
                    if (dead)
                    {
                        GameState.instance.foodController.FoodFound(this);
                    }
                }
        }

        private void OnTriggerExit(Collider other)
        {
                if (other.tag.Contains(TAG))
                {
                    playerInTrigger = false;
                    if (dead)
                    {
                        GameState.instance.foodController.FoodLost(this);
                    }
                }
        }

        public void Eaten()
        {
            // Only one reference is used: anBot comes before cowBot, which comes before peBot.
            if (anBot != null)
            {
                anBot.Eaten();
            }
            else if (cowBot != null)
            {
                cowBot.Eaten();
            }
            else if (peBot != null)
            {
                peBot.Eaten();
            }
        }

        public void Dead()
        {
            dead = true;
            // Covers a player already standing in the trigger when the animal dies.
            if (playerInTrigger) GameState.instance.foodController.FoodFound(this);
        }
	}
}
