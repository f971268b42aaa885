/*
 * Food object picked up by the player. While the player's trigger overlaps it, it is reported to
 * the food controller as found, and reported lost when the player leaves. Eaten starts the
 * player's action 2. Once the animator enters the action state, it clears the action and returns
 * this object to its spawner's pool.
 */
using MalbersAnimations;
using System.Collections;
using UnityEngine;

namespace VallaTra.Game
{
    public class Eatable : Bot, IEatable
    {
        private const string TAG = "Player";

        private void OnTriggerEnter(Collider other)
        {
            // Contains, not an exact tag match, so any tag that includes "Player" counts.
            if (other.tag.Contains(TAG))
            {
                GameState.instance.foodController.FoodFound(this);
            }
        }
        private void OnTriggerExit(Collider other)
        {
            if (other.tag.Contains(TAG))
            {
                GameState.instance.foodController.FoodLost(this);
            }
        }

        public void Eaten()
        {
            var animal = GameState.instance.player.transform.GetComponent<Animal>();
            // Eating is ignored while the player's current animation state is tagged as a jump.
            if (animal.CurrentAnimState.tagHash == Hash.Tag_Jump)
            {
                return;
            }
            animal.ActionID = 2;
            animal.SetAction(2);
            StartCoroutine(EnableAction(animal));
        }

        private IEnumerator EnableAction(Animal animal)
        {
            // Action and ActionID are set again every frame until the animator reports the
            // action-tagged state.
            while (animal && animal.CurrentAnimState.tagHash != Hash.Action)
            {
                animal.Action = true;
                animal.ActionID = 2;
                yield return null;
            }
            animal.Action = false;
            animal.ActionID = -1;
            // Releases through the spawner field, which the spawner sets when it places this bot.
            spawner.ReturnInPull(this);
        }

        private void OnDisable()
        {
            StopAllCoroutines();
        }
    }
}
