using UnityEngine;

namespace VallaTra.Data.Levels
{
    /// <summary>
    /// Something the quest arrow can point at. QuestArrow follows the nearest active target and
    /// hides itself within DistDrawArrow of it.
    /// </summary>
    public interface IArrowTarget
    {
        bool IsActive { get; set; }

        float DistDrawArrow { get; }

        Transform GetTransform();
    }
}
