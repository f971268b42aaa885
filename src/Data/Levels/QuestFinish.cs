/*
 * Ends the level when a collider whose tag contains "Player" enters this trigger.
 */
using VallaTra.Game;
using UnityEngine;

namespace VallaTra.Data.Levels
{
    public class QuestFinish : MonoBehaviour
    {
        void OnTriggerEnter(Collider other)
        {
            if (other.tag.Contains("Player"))
            {
                GameState.instance.LevelFinished();
            }
        }
    }
}
