/*
 * Marks one group of step sprites along a path. Init links the group to its controller and paints
 * the sprites startColor. When the player enters, the group tells the controller and repaints the
 * sprites enteredColor. EnableTarget toggles its guide arrow, so Init must run before it.
 */
using VallaTra.Game;
using UnityEngine;

namespace VallaTra.Data.Levels
{
    public class QuestSteps : MonoBehaviour
    {
        [SerializeField] SpriteRenderer[] steps;
        [SerializeField] Color startColor;
        [SerializeField] Color enteredColor;
        [SerializeField] QuestSteps nextSteps;
        IArrowTarget arrowTarget;
        QuestStepsController controller;

        public void Init(QuestStepsController controller)
        {
            this.controller = controller;
            arrowTarget = GetComponent<IArrowTarget>();
            for (int i = 0; i < steps.Length; i++)
            {
                steps[i].color = startColor;
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.tag.Contains("Player"))
            {
                controller.Entered(this);
                for (int i = 0; i < steps.Length; i++)
                {
                    steps[i].color = enteredColor;
                }
            }
        }

        public void EnableTarget(bool enable)
        {
            arrowTarget.IsActive = enable;
        }
    }
}
