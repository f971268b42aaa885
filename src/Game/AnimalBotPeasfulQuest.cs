/*
 * Keeps a peaceful quest animal still while the player is far away. On enable it stores the
 * configured speed and sets speed to zero. A coroutine then checks the distance to the player
 * about once per second and gives the speed back only within 30 units. Disabling restores the
 * stored speed.
 */
using System.Collections;
using UnityEngine;

namespace VallaTra.Game
{
    public class AnimalBotPeasfulQuest : AnimalBotPeasful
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
            // One WaitForSeconds is reused for every wait, and the first check comes after one
            // second, so the animal stands still at least that long.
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
