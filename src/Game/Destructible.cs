/*
 * Reacts to hits from a Destroyer or any IDamagable attacker by being knocked away with physics.
 * The first hit scores 5 points and shows a pooled effect. Every hit plays a sound, pushes the
 * object and schedules removal of its rigidbody after five seconds.
 */
using VallaTra.Sound;
using VallaTra.Game;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VallaTra.Game
{
    public class Destructible : MonoBehaviour, IDamagable
    {
        [SerializeField]
        private string fxName;

        private static string[] Sounds = {
            "hit1",
            "hit2",
            "hit3",
            "hit4"
        };

        private Rigidbody rb;
        private bool destroyed;

        public Transform Position => transform;

        /// <summary>
        /// Always reports the object as dead.
        /// </summary>
        public bool IsDead => true;

        public void Interract(Vector3 destroyerPosition, float force)
        {
            // Reuses the cached or existing body. After ResetObject destroys it, Unity's == null
            // check is true, so the next hit adds a new one of mass 50.
            if (rb == null)
            {
                rb = gameObject.GetComponent<Rigidbody>();
            }
            if (rb == null)
            {
                rb = gameObject.AddComponent<Rigidbody>();
                rb.mass = 50f;
            }

            if (!destroyed)
            {
                destroyed = true;

                GameState.instance.AddScores(5);

                // An empty name skips the effect; otherwise the pooled effect is released again
                // after five seconds.
                if (fxName != string.Empty)
                {
                    GameObject fx = ObjectPoolManager.Instance.Acquire(fxName, transform.position, Quaternion.identity);
                    StartCoroutine(ResetObject(5f, fx));
                }
            }
            else
            {
                // Later hits only schedule the body's removal. Each hit starts its own timer, so
                // the first timer to run out removes the body.
                StartCoroutine(ResetObject(5f, null));
            }
            SoundController.Instance.Play(Sounds[Random.Range(0, Sounds.Length)], Random.Range(0.8f, 1.2f), Random.Range(0.8f, 1.2f));
            rb.AddForce((transform.position + Vector3.up * 2f - destroyerPosition).normalized * force, ForceMode.Impulse);
        }

        private IEnumerator ResetObject(float time, GameObject fx)
        {
            yield return new WaitForSeconds(time);
            if (fx != null)
            {
                ObjectPoolManager.Instance.Release(fx);
            }
            if (rb != null)
            {
                Destroy(rb);
            }
        }

        /// <summary>
        /// Uses the attacker's position and a fixed force of 300; the damage amount plays no part.
        /// </summary>
        public void GetHit(IDamagable damager, float damage)
        {
            Interract(damager.Position.position, 300f);
        }
    }
}
