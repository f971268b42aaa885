/*
 * Knocks away objects whose tag contains "Destructible" when they enter this trigger. Objects with
 * a Destructible component handle the hit themselves. Others get the default reaction: 3 points,
 * an impulse, a random hit sound and a rigidbody that is removed again after three seconds.
 */
using VallaTra.Game;
using VallaTra.Sound;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VallaTra.Game
{
    public class Destroyer : MonoBehaviour
    {
        [SerializeField]
        private float explosionForce;
        private const string interractionTag = "Destructible";

        private void OnTriggerEnter(Collider other)
        {
            // Contains is a substring test, so any tag that includes this text matches, not only
            // the exact tag.
            if (other.tag.Contains(interractionTag))
            {
                Destructible dest = other.gameObject.GetComponent<Destructible>();

                if (dest != null)
                {
                    dest.Interract(transform.position, explosionForce);
                }
                else
                {
                    DefaultInterraction(other);
                }
            }
        }

        private static string[] Sounds = {
            "hit1",
            "hit2",
            "hit3",
            "hit4"
        };

        private void DefaultInterraction(Collider other)
        {
            GameState.instance.AddScores(3);
            Rigidbody rb = other.gameObject.GetComponent<Rigidbody>();
            if (rb == null)
            {
                // An object without a body gets one of mass 50, so the impulse can move it.
                rb = other.gameObject.AddComponent<Rigidbody>();
                rb.mass = 50f;
            }
            // The push is aimed from this object toward a point two units above the target, so
            // hits also lift it; normalizing makes explosionForce the whole impulse.
            rb.AddForce((other.transform.position + Vector3.up * 2f - transform.position).normalized * explosionForce, ForceMode.Impulse);
            SoundController.Instance.Play(Sounds[Random.Range(0, Sounds.Length)], Random.Range(0.8f,1.2f),Random.Range(0.8f,1.2f));
            StartCoroutine(DestroyRigidbody(3f,rb));
        }

        private IEnumerator DestroyRigidbody(float delay, Rigidbody rb)
        {
            yield return new WaitForSeconds(delay);
            // Skips the removal if the body was already destroyed during the three-second wait.
            if(rb!= null)
            {
                Destroy(rb);
            }
        }
    }
}
