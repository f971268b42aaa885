/*
 * Trigger that sends any collider whose tag contains "Player" back through the linked
 * OnLevelLoadTeleport, which restores the player's pose and unloads that level.
 */
using System;
using UnityEngine;

namespace VallaTra.Data.Home
{
    public class OnLevelTeleportBack : MonoBehaviour
    {
        [SerializeField] private OnLevelLoadTeleport teleport;

        private void OnTriggerEnter(Collider other)
        {
            if (other.tag.Contains("Player"))
            {
                teleport.TeleportBack();
            }
        }
    }
}
