namespace VallaTra.Data.Levels.MemoryGame
{
    using UnityEngine;

    public abstract class InputBase : MonoBehaviour
    {
        /// <summary>
        /// Hidden from the Inspector but still public, so it is serialized with the object.
        /// </summary>
        [HideInInspector]
        public int canDo;

        // disable any input
        public abstract void SetFalse();

        // when user has tapped on an object
        public abstract void OnMouseUp();
    }
}
