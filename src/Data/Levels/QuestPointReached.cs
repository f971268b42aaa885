/*
 * Tells the game state that the player reached this point each time a collider whose tag contains
 * "Player" enters.
 */
using VallaTra.Game;
using UnityEngine;

namespace VallaTra.Data.Levels
{
    public class QuestPointReached : MonoBehaviour
    {
        void OnTriggerEnter(Collider other)
        {
            if (other.tag.Contains("Player"))
            {
                GameState.instance.PlayerReachedPoint();
            }
        }
    }
}
