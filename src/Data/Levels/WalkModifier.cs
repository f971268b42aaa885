/*
 * While enabled, sets the player's run, walk, trot and swim animator speeds all to
 * modificationRate. On disable, it restores each saved value. Each OnEnable saves the current
 * values first, so the restore returns whatever was in place when this component was enabled.
 */
using VallaTra.Game;
using MalbersAnimations;
using UnityEngine;

namespace VallaTra.Data.Levels
{
	public class WalkModifier : MonoBehaviour {

		private float walkSpeedInitial;
		private float runSpeedInitial;
		private float trotSpeedInitial;
		private float swimSpeedInitial;
		/// <summary>
		/// One value for all four speeds, set in the inspector. It is 2.2 unless changed.
		/// </summary>
		[SerializeField] private float modificationRate = 2.2f;

		private void OnEnable () {
			var animal = GameState.instance.player.transform.GetComponent<Animal>();
			runSpeedInitial = animal.runSpeed.animator;
			animal.runSpeed.animator = modificationRate;
			
			walkSpeedInitial = animal.walkSpeed.animator;
			animal.walkSpeed.animator = modificationRate;
			
			trotSpeedInitial = animal.trotSpeed.animator;
			animal.trotSpeed.animator = modificationRate;

			swimSpeedInitial = animal.swimSpeed.animator;
			animal.swimSpeed.animator = modificationRate;
		}

		private void OnDisable () {
			var animal = GameState.instance.player.transform.GetComponent<Animal>();
			animal.runSpeed.animator = runSpeedInitial;
			animal.walkSpeed.animator = walkSpeedInitial;
			animal.trotSpeed.animator = trotSpeedInitial;
			animal.swimSpeed.animator = swimSpeedInitial;
		}

	}
}
