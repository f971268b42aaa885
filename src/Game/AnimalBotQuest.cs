/*
 * Freezes a quest animal until the player comes within 30 units. The configured speed is captured
 * on enable and written back on disable, so every enable reads the real value rather than zero.
 * Distance is checked about once per second.
 */
using System.Collections;
using UnityEngine;

namespace VallaTra.Game
{
    public class AnimalBotQuest : AnimalBot
    {
        private float initialSpeed;
        private Transform player;

        protected override void OnEnable()
        {
            base.OnEnable();
            player = GameState.instance.player.transform;
            initialSpeed = speed;
            speed = 0;
            StartCoroutine(ChangeSpeed());
        }

        private IEnumerator ChangeSpeed()
        {
            // The first check waits a full second, so the animal starts frozen. It moves only once
            // the player is 30 units or closer.
            var wfs = new WaitForSeconds(1);
            yield return wfs;
            while (gameObject.activeInHierarchy)
            {
                var dist = Vector3.Distance(player.position, transform.position);
                if (dist > 30) speed = 0;
                else speed = initialSpeed;
                yield return wfs;
            }
        }

        protected override void OnDisable()
        {
            speed = initialSpeed;
            StopAllCoroutines();
        }

        protected override IEnumerator Death()
        {
            yield return null;
            gameObject.SetActive(false);
        }
    }
}
