/*
 * Hitches a cart to the player when enabled. The cart takes the player's position and rotation,
 * and its joint connects at the serialized anchor because automatic anchor setup is turned off.
 * The player's body stays kinematic for one frame during this before physics resumes.
 */
using VallaTra.Game;
using System.Collections;
using UnityEngine;

namespace VallaTra.Data.Levels
{
    public class QuestCart : MonoBehaviour
    {
        [SerializeField] Joint joint;
        [SerializeField] Vector3 connectedAnchor = new Vector3(0f, 0.7f, 0.32f);

        private void OnEnable()
        {
            Rigidbody playerRb = GameState.instance.player.gameObject.GetComponent<Rigidbody>();
            playerRb.isKinematic = true;
            joint.autoConfigureConnectedAnchor = false;
            transform.position = playerRb.transform.position;
            transform.rotation = playerRb.transform.rotation;
            joint.connectedAnchor = connectedAnchor;
            joint.connectedBody = playerRb;
            
            StartCoroutine(MakePlayerNonKinematic(playerRb));
        }

        IEnumerator MakePlayerNonKinematic(Rigidbody playerRb)
        {
            yield return null;
            playerRb.isKinematic = false;
        }
        
    }
}
