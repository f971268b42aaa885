/*
 * Marks one improvement zone in the home. It finds its HomeData entry by name, shows a fence while
 * the item is unbought and the finished model once it is bought, and reports the player entering
 * and leaving to the ImprovementController on its direct parent.
 */
using VallaTra.Utils;
using System;
using System.Linq;
using UnityEngine;

namespace VallaTra.Data.Home
{
    public class ImprovementObject : MonoBehaviour
    {
        [SerializeField] private string improvementName;
        [SerializeField] private GameObject fenceGameObj;
        [SerializeField] private GameObject improvementGameObj;

        private ImprovementController controller;
        private HomeData.Improvement improvement;

        private void Start()
        {
            controller = transform.parent.GetComponent<ImprovementController>();
            // If names repeat, the first entry wins. If nothing matches, improvement stays null,
            // both objects stay hidden and the controller ignores the zone.
            improvement = Singleton<GameData>.Instance.homeData.improvements.FirstOrDefault(i => i.name == improvementName);
            fenceGameObj.SetActive(false);
            improvementGameObj.SetActive(false);
            if(improvement != null)
            {
                if(improvement.bought == true)
                {
                    improvementGameObj.SetActive(true);
                }
                else
                {
                    fenceGameObj.SetActive(true);
                }
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            // The tag is matched by substring, so any tag that contains "Player" triggers the
            // zone.
            if (other.tag.Contains("Player"))
            {
                controller.ShowImprovement(improvement, this);
            }
        }
        
        private void OnTriggerExit(Collider other)
        {
            if (other.tag.Contains("Player"))
            {
                controller.HideImprovement(improvement);
            }
        }

        /// <summary>
        /// Called by the controller after a purchase, so the zone changes without waiting for a
        /// reload.
        /// </summary>
        public void Bought()
        {
            fenceGameObj.SetActive(false);
            improvementGameObj.SetActive(true);
        }
    }
}
