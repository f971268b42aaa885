/*
 * Guides the player through the steps in array order and points the arrow only at the next step.
 */
using UnityEngine;

namespace VallaTra.Data.Levels
{
    public class QuestStepsController : MonoBehaviour
    {
        public QuestSteps[] steps;


        void Start()
        {
            for (int i = 0; i < steps.Length; i++)
            {
                steps[i].Init(this);
                steps[i].EnableTarget(false);
            }
            // Start needs at least one step in the array.
            steps[0].EnableTarget(true);
        }

        internal void Entered(QuestSteps questSteps)
        {
            int index = 0;
            // Turns off every arrow and finds the entered step. Entering the last step leaves no
            // arrow active, and a step that is not in the array counts as index 0.
            for (int i = 0; i < steps.Length; i++)
            {
                steps[i].EnableTarget(false);
                if (steps[i] == questSteps)
                {
                    index = i;
                }
            }
            int nextIndex = index + 1;
            if (nextIndex < steps.Length)
            {
                steps[nextIndex].EnableTarget(true);
            }
        }
    }
}
