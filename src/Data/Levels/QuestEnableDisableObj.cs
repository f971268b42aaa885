/*
 * While this component is enabled, it hides the scene objects named in disableForMission, and it
 * shows them again when disabled. GameObject.Find only sees active objects, so a name that is
 * missing or already inactive leaves a null slot, and that slot is skipped on restore.
 */
using UnityEngine;

namespace VallaTra.Data.Levels
{
    public class QuestEnableDisableObj : MonoBehaviour {

        [SerializeField] string[] disableForMission;
        GameObject[] disabledObjs;

        private void OnEnable() {
            disabledObjs = new GameObject[disableForMission.Length];
            for (int i = 0; i < disableForMission.Length; i++)
            {
                var obj = GameObject.Find(disableForMission[i]);
                if (obj != null)
                {
                    obj.SetActive(false);
                    disabledObjs[i] = obj;
                }
            }
        }

        private void OnDisable() {
            for (int i = 0; i < disableForMission.Length; i++)
            {
                if (disabledObjs[i] != null)
                {
                    disabledObjs[i].SetActive(true);
                }
            }
        }
    }
}
