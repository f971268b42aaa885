/*
 * When its scene starts, moves the player to this object's pose and remembers where the player
 * stood. On TeleportBack it restores that pose and unloads the scene named in sceneName.
 */
using VallaTra.Game;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace VallaTra.Data.Home
{
    public class OnLevelLoadTeleport : MonoBehaviour
    {
        [SerializeField] private string sceneName;
        /// <summary>
        /// This pose is captured in Start before the move, and TeleportBack returns the player to
        /// it.
        /// </summary>
        private Vector3 initialPlayerPos;
        private Quaternion initialPlayerRot;
        private Transform plTransform;

        private void Start()
        {
            plTransform = FindObjectOfType<Player>().transform;
            initialPlayerPos = plTransform.position;
            initialPlayerRot = plTransform.rotation;
            var navMeshAgent = plTransform.GetComponent<NavMeshAgent>();
            // A NavMeshAgent keeps its own position and would pull the transform back, so the
            // agent is warped before the transform is set.
            if (navMeshAgent != null)
            {
                plTransform.GetComponent<NavMeshAgent>().Warp(transform.position);
            }
            plTransform.position = transform.position;
            plTransform.rotation = transform.rotation;
            // The camera is put exactly on the spawn point, with no offset.
            Camera.main.transform.position = transform.position;
        }

        internal void TeleportBack()
        {
            // Warped for the same reason as in Start.
            var navMeshAgent = plTransform.GetComponent<NavMeshAgent>();
            if (navMeshAgent != null)
            {
                navMeshAgent.Warp(initialPlayerPos);
            }
            plTransform.position = initialPlayerPos;
            plTransform.rotation = initialPlayerRot;
            Camera.main.transform.position = plTransform.position;
            StartCoroutine(UnloadLevel());
        }

        private IEnumerator UnloadLevel()
        {
            // The unload starts one frame after the player and camera are moved back.
            yield return null;
            SceneManager.UnloadSceneAsync(sceneName);
        }
    }
}
