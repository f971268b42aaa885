/*
 * On enable, gives the AnimalBotBase on this object the scene's BotController as its spawner.
 */
using VallaTra.Game;
using UnityEngine;

namespace VallaTra.Data.Levels
{
    public class QuestSpawnerSearcher : MonoBehaviour
    {
        void OnEnable()
        {
            GetComponent<AnimalBotBase>().spawner = FindObjectOfType<BotController>();
        }
    }
}
