/*
 * On enable, puts the player at this object's position and rotation; if the player has a
 * NavMeshAgent, Warp moves the agent there too.
 */
using VallaTra.Game;
using UnityEngine;
using UnityEngine.AI;

namespace VallaTra.Data.Levels
{
    public class QuestComponentStartPosition : MonoBehaviour
    {
        private void OnEnable()
        {
            GameState.instance.player.transform.position = transform.position;
            GameState.instance.player.transform.rotation = transform.rotation;
            NavMeshAgent navMeshAgent = GameState.instance.player.GetComponent<NavMeshAgent>();
            if (navMeshAgent != null)
            {
                navMeshAgent.Warp(transform.position);
            }
        }
    }
}
