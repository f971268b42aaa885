using UnityEngine;

namespace VallaTra.Data.Levels.MiniGameCatchItems
{
    /// <summary>
    /// Receives what a TriggerCallback lets through: objects whose tag contains Tag.
    /// </summary>
    public interface ITriggerListener
    {
        string Tag { get; set; }

        void OnEnter(GameObject obj);

        void OnExit();
    }
}
