/*
 * Shows the linked QuestCanvasInstantiate panel while a collider whose tag contains "Player" is
 * inside this trigger, and hides it again when that collider leaves.
 */
using VallaTra.Game;
using UnityEngine;

namespace VallaTra.Data.Levels
{
    public class QuestOnTriggerActivateObject : MonoBehaviour
    {
    
        [SerializeField] QuestCanvasInstantiate canvas;


        private void OnTriggerEnter(Collider other)
        {
            if(other.tag.Contains("Player"))
            {
                canvas.ActivateCanvas(true);
            }
        }
         private void OnTriggerExit(Collider other)
        {
            if(other.tag.Contains("Player"))
            {
                canvas.ActivateCanvas(false);
            }
        }

    }
}
