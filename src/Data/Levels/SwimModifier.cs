/*
 * While enabled, sets the player's swim animator speed to 3.3. On disable, it restores the value
 * saved when it was enabled.
 */
using VallaTra.Game;
using MalbersAnimations;
using UnityEngine;

namespace VallaTra.Data.Levels
{
    public class SwimModifier : MonoBehaviour {
         
        private float initialSpeed;
        private void OnEnable() {
            var animal = GameState.instance.player.transform.GetComponent<Animal>();
            initialSpeed = animal.swimSpeed.animator;
            animal.swimSpeed.animator = 3.3f;
        }
        private void OnDisable() {
            GameState.instance.player.transform.GetComponent<Animal>().swimSpeed.animator = initialSpeed;
        }
    }
}
