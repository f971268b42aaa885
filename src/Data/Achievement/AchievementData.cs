/*
 * Asset that holds the ordered list of achievements and the tutorial flag. StartListen subscribes
 * only the achievements that are still open, and StopListen unsubscribes all of them.
 */
using VallaTra.Game;
using UnityEngine;

namespace VallaTra.Data.Achievement
{
    [CreateAssetMenu(fileName = "Achievement Data", menuName = "Data/Achievement Data", order = 3)]
    public class AchievementData : ScriptableObject
    {
        public bool achievementTutorialFinished;
        public Achievement[] achievements;

        public void StartListen(GameState state)
        {
            for (int i = 0; i < achievements.Length; i++)
            {
                // An achievement is skipped if its reward is acquired or its value already meets
                // the need. For example, 5 of 5 is not listened to again.
                if (!achievements[i].acquired && achievements[i].achievementVal < achievements[i].needAchievementVal)
                {
                    achievements[i].Listen(state);
                }
            }
        }

        public void CheckUnlockedAchievementsForGameServices()
        {

        }

        public void StopListen()
        {
            // Every entry is called, including ones that were never subscribed; the shown Unlisten
            // overrides do nothing when their stored source is null.
            for (int i = 0; i < achievements.Length; i++)
            {
                achievements[i].Unlisten();
            }
        }
    }
}
