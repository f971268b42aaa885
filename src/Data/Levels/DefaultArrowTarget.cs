/*
 * Arrow target whose activity is a plain flag that other code switches through IsActive, starting
 * as active; DistDrawArrow returns the serialized distance.
 */
using UnityEngine;

namespace VallaTra.Data.Levels
{
    public class DefaultArrowTarget : MonoBehaviour, IArrowTarget
    {
        [SerializeField]
        private float distanceDrawArrow = 7f;

        /// <summary>
        /// Starts true, so a fresh target counts for the quest arrow until something sets it
        /// otherwise.
        /// </summary>
        private bool isActive = true;

        public bool IsActive
        {
            get
            {
                return isActive;
            }
            set
            {
                isActive = value;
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
