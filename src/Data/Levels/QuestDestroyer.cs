/*
 * On enable, parents this object to a fixed head bone path in the player hierarchy and zeroes its
 * local position and rotation, so it moves with that bone.
 */
using VallaTra.Game;
using UnityEngine;

namespace VallaTra.Data.Levels
{
    public class QuestDestroyer : MonoBehaviour
    {
        void OnEnable()
        {
            var playerTr = GameState.instance.player.transform;
            var parent = playerTr.Find("Horsi_CG").Find("Horsi_ Pelvis").Find("Horsi_ Spine").Find("Horsi_ Spine1").Find("Horsi_ Spine2").Find("Horsi_ Neck").Find("Horsi_ Neck1").Find("Horsi_ Head");
            transform.SetParent(parent);
            transform.localPosition = new Vector3(0, 0, 0);
            transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
    }
}
