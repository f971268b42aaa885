/*
 * On enable, mounts the object on the player's Spine2 bone slightly below it. Each frame it copies
 * only the player's yaw, so the bone's pitch and roll never tilt it.
 */
using VallaTra.Game;
using UnityEngine;

namespace VallaTra.Data.Levels
{
    public class QuestBucket : MonoBehaviour
    {
        private Transform playerTr;

        private void OnEnable()
        {
            playerTr = GameState.instance.player.transform;

            var parent = playerTr.Find("CG").Find("Pelvis").Find("Spine").Find("Spine1").Find("Spine2");
            transform.SetParent(parent);
            transform.localPosition = new Vector3(0, -0.164f, 0);
            transform.rotation = Quaternion.Euler(0, -90, 0);
        }

        private void Update()
        {
            transform.rotation = Quaternion.Euler(0, playerTr.rotation.eulerAngles.y, 0);
        }
    }
}
