using System;
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

namespace VallaTra.Game
{
    /// <summary>
    /// A bot with health that the player can kill; speed drives its NavMeshAgent. At zero health it
    /// dies once: the kill is reported, its corpse becomes eatable and Death runs.
    /// </summary>
    public class AnimalBotBase : Bot, IDamagable
    {
        public event Action HealthChanged;

        public float speed = 3.5f;

        [SerializeField]
        private float maxHealth = 3f;

        /// <summary>
        /// How far off the bot notices the player.
        /// </summary>
        [SerializeField]
        protected float seeDistance = 15f;

        /// <summary>
        /// How long an uneaten corpse lies before it goes back to the spawner.
        /// </summary>
        [SerializeField]
        private float corpseTime = 20f;

        protected NavMeshAgent agent;

        private float currHealth;
        private float nextWanderTime;

        public float CurrHealth => currHealth;
        public float MaxHealth => maxHealth;
        public Transform Position => transform;
        public bool IsDead => currHealth <= 0;

        /// <summary>
        /// Pooled bots are reused, so each enable starts at full health.
        /// </summary>
        protected virtual void OnEnable()
        {
            agent = GetComponent<NavMeshAgent>();
            currHealth = maxHealth;
            nextWanderTime = 0;
            if (HealthChanged != null)
            {
                HealthChanged();
            }
        }

        protected virtual void OnDisable()
        {
            StopAllCoroutines();
        }

        /// <summary>
        /// A dead bot stands still.
        /// </summary>
        protected virtual void Update()
        {
            agent.speed = IsDead ? 0 : speed;
        }

        /// <summary>
        /// Picks a new point within 10 units every 5 seconds.
        /// </summary>
        protected void Wander()
        {
            if (Time.time < nextWanderTime) return;
            nextWanderTime = Time.time + 5f;
            var point = UnityEngine.Random.insideUnitCircle * 10f;
            agent.SetDestination(transform.position + new Vector3(point.x, 0, point.y));
        }

        /// <summary>
        /// Hits on a dead bot do nothing, so it dies only once.
        /// </summary>
        public void GetHit(IDamagable damager, float damage)
        {
            if (IsDead) return;

            currHealth -= damage;
            if (HealthChanged != null)
            {
                HealthChanged();
            }
            if (IsDead)
            {
                GameState.instance.BotKilled(name.Replace("(Clone)", ""));
                GetComponentInChildren<EatableBot>().Dead();
                StartCoroutine(Death());
            }
        }

        protected virtual IEnumerator Death()
        {
            yield return new WaitForSeconds(corpseTime);
            spawner.ReturnInPull(this);
        }

        public void Eaten()
        {
            spawner.ReturnInPull(this);
        }
    }
}
