/*
 * Arrow target that counts as active exactly while its GameObject is active in the scene
 * hierarchy; assigning IsActive has no effect, and DistDrawArrow returns the serialized distance.
 */
using UnityEngine;

namespace VallaTra.Data.Levels
{
    public class ActiveArrowTarget : MonoBehaviour, IArrowTarget
    {
        /// <summary>
        /// Distance within which QuestArrow hides the arrow for this target.
        /// </summary>
        [SerializeField]
        private float distanceDrawArrow = 7f;

        public bool IsActive
        {
            get
            {
                return gameObject.activeInHierarchy;
            }
            set
            {
            }
        }

        public float DistDrawArrow
        {
            get
            {
                return distanceDrawArrow;
            }
        }

        public Transform GetTransform()
        {
            return transform;
        }
    }
}
