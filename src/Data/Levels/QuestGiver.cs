/*
 * A quest giver in the scene. It reports to QuestController when the player walks into its
 * trigger, and it shows its billboard and glow effects while Active. QuestController toggles
 * Active and the GameObject to hide givers during a quest.
 */
using VallaTra.Game;
using UnityEngine;

namespace VallaTra.Data.Levels
{
	public class QuestGiver : MonoBehaviour
	{
		public Camera giverCamera;
		[SerializeField] private Collider questGiverTrigger;
		[SerializeField] private GameObject billBoard;
		[SerializeField] private ParticleSystem glowFxParticles;
		[SerializeField] private ParticleSystem glowFxParticles2;
		[SerializeField] private Transform giverGuyTransform;

		private QuestController questController;
		private const string PLAYER_TAG = "Player";

		private bool active;
		/// <summary>
		/// Setting Active also switches the trigger collider, the billboard and both particle
		/// objects, so an inactive giver cannot start a proposal.
		/// </summary>
		public bool Active
		{
			get
			{
				return active;
			}
			set
			{
				active = value;
				ChangeActiveStatus(active);
			}
		}

		void Start()
		{
			Active = true;
			questController = GameState.instance.questController;
		}

		private void ChangeActiveStatus(bool status)
		{
			questGiverTrigger.enabled = status;
			billBoard.SetActive(status);
			glowFxParticles.gameObject.SetActive(status);
			glowFxParticles2.gameObject.SetActive(status);
		}

		/// <summary>
		/// The glow restarts on screen only for an active giver. Going off screen stops it.
		/// </summary>
		private void OnBecameVisible()
		{
			if (!glowFxParticles.isPlaying && Active)
			{
				glowFxParticles.Play();
			}

			if (!glowFxParticles2.isPlaying && Active)
			{
				glowFxParticles2.Play();
			}
		}

		private void OnBecameInvisible()
		{
			glowFxParticles.Stop();
			glowFxParticles2.Stop();
		}

		private void OnTriggerEnter(Collider other)
		{
			// Matches any tag that contains the text Player, not only the exact tag.
			if (other.tag.Contains(PLAYER_TAG))
			{
				questController.PlayerNearQuestGiver(this);
				giverGuyTransform.LookAt(GameState.instance.player.transform);
				// Keeps only the yaw, so the giver turns toward the player without tilting.
				giverGuyTransform.rotation = Quaternion.Euler(0, giverGuyTransform.rotation.eulerAngles.y, 0f);
			}
		}
	}
}
