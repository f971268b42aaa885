/*
 * Ties a balloon to the player with a joint and draws a line each frame from the balloon to the
 * player's tongue bone. On enable it drops the player's Rigidbody mass to 0.05 and keeps the old
 * mass so that OnDisable can restore it. It also holds the body kinematic while the balloon is
 * placed one unit above the tongue and the joint is connected.
 */
using VallaTra.Game;
using System.Collections;
using UnityEngine;

namespace VallaTra.Data.Levels
{
    public class QuestBaloon : MonoBehaviour
    {
        [SerializeField] Joint joint;
        [SerializeField] LineRenderer line;
        [SerializeField] Transform lineStart;

        private Rigidbody playerRb;
        private float playerInitialMass;
        private Transform tongueTr;

        private void OnEnable()
        {
            playerRb = GameState.instance.player.gameObject.GetComponent<Rigidbody>();
            playerRb.isKinematic = true;
            playerInitialMass = playerRb.mass;
            playerRb.mass = 0.05f;

            //Dependent on player prefab hierarchy
            tongueTr = playerRb.transform.Find("CG").Find("Pelvis").Find("Spine").Find("Spine1").Find("Spine2").Find("Neck").Find("Head").Find("Jaw").Find("Tongue");
            transform.position = tongueTr.position + Vector3.up;
            joint.connectedBody = playerRb;
            StartCoroutine(MakePlayerNonKinematic(playerRb));
        }

        private void OnDisable()
        {
            playerRb.mass = playerInitialMass;
        }

        private void Update()
        {
            line.SetPosition(0, lineStart.position);
            line.SetPosition(1, tongueTr.position);
        }

        IEnumerator MakePlayerNonKinematic(Rigidbody playerRb)
        {
            // Kinematic is cleared one frame later, after the balloon has been placed and
            // connected.
            yield return null;
            playerRb.isKinematic = false;
        }
        
    }
}
