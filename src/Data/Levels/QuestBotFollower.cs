/*
 * Drives a companion animal that follows the player and fights whatever the player's attack
 * triggers report. Start wires up the AI, agent and animal components and subscribes FindEnemy to
 * three or four player attack triggers. It also starts a loop that pulls the bot back when it
 * falls far behind. State changes go through SetState, which owns the attack coroutine, while
 * OnEnable and OnDisable add and remove the same subscriptions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using VallaTra.Game;
using MalbersAnimations;

namespace VallaTra.Data.Levels
{
    public class QuestBotFollower : MonoBehaviour, IDamagable
    {
        /// <summary>
        /// Start squares this into attackRangeSqrDist so range checks can skip the square root;
        /// with the default 4, an enemy is in range below 16 squared units.
        /// </summary>
        [SerializeField] float attackRangeDist = 4;

        public float maxHealth = 10;
        public float health = 10f;
        public float damage = 1f;
        public enum State { Follow, Attack, Dead, No }
        private AnimalAIControl animalAI;
        private Transform playerTransform;
        private NavMeshAgent agent;
        private Animal animal;
        private AttackTrigger playerAttackTrigger1;
        private AttackTrigger playerAttackTrigger2;
        private AttackTrigger playerAttackTrigger3;
        private AttackTrigger playerAttackTrigger4;
        private QuestBotFollower.State currentState;
        private IDamagable enemy;
        /// <summary>
        /// Handle of the running GetCloserAndAttack loop, kept so that Follow and Dead can stop it.
        /// </summary>
        private Coroutine attackEnemyCoroutine;
        private float attackRangeSqrDist;

        /// <summary>
        /// IDamagable position; attackers aim at this transform and measure range from it.
        /// </summary>
        public Transform Position => transform;

        public bool IsDead => health <= 0;

        private void Start()
        {
            health = maxHealth;
            animalAI = GetComponent<AnimalAIControl>();
            animal = GetComponent<Animal>();
            agent = GetComponentInChildren<NavMeshAgent>();
            attackRangeSqrDist = attackRangeDist * attackRangeDist;
            playerTransform = GameState.instance.player.transform;
            playerAttackTrigger1 = GameState.instance.playerAttackTrigger1;
            playerAttackTrigger2 = GameState.instance.playerAttackTrigger2;
            playerAttackTrigger3 = GameState.instance.playerAttackTrigger3;
            // The fourth trigger is optional, and every later use of it checks for null.
            if (GameState.instance.playerAttackTrigger4 != null)
            {
                playerAttackTrigger4 = GameState.instance.playerAttackTrigger4;
            }
            // No is only a starting value, so the first SetState(Follow) is not skipped by its
            // check for the current state.
            currentState = State.No;
            SetState(State.Follow);

            playerAttackTrigger1.EnemyAttacked += FindEnemy;
            playerAttackTrigger2.EnemyAttacked += FindEnemy;
            playerAttackTrigger3.EnemyAttacked += FindEnemy;
            if (playerAttackTrigger4 != null)
            {
                playerAttackTrigger4.EnemyAttacked += FindEnemy;
            }

            StartCoroutine(GoToPlayer());
            // Runs once at once, so a bot that starts far from the player does not wait the first
            // ten seconds.
            Teleport();
        }

        IEnumerator GoToPlayer()
        {
            WaitForSeconds wfs = new WaitForSeconds(10f);
            // Checks every 10 seconds; OnDisable stops this loop and OnEnable starts a new one.
            while (gameObject.activeInHierarchy)
            {
                yield return wfs;
                Teleport();
            }
        }

        void Teleport()
        {
            // The bot moves only when it is more than 120 units away. It is placed 4 units behind
            // and 3 above the player, and Warp moves the NavMeshAgent to the same spot.
            if (Vector3.Distance(playerTransform.position, transform.position) > 120f)
            {
                transform.position = playerTransform.position + playerTransform.forward * -4f + Vector3.up * 3;
                agent.Warp(transform.position);
                animal.SwimKostil = false;
            }
        }

        /// <summary>
        /// Start subscribes the first time; enabling again restores the handlers and the pull-back
        /// that OnDisable removed.
        /// </summary>
        private void OnEnable()
        {
            if (playerAttackTrigger1 != null)
            {
                playerAttackTrigger1.EnemyAttacked += FindEnemy;
                playerAttackTrigger2.EnemyAttacked += FindEnemy;
                playerAttackTrigger3.EnemyAttacked += FindEnemy;
                if (playerAttackTrigger4 != null)
                {
                    playerAttackTrigger4.EnemyAttacked += FindEnemy;
                }
                StartCoroutine(GoToPlayer());
            }
        }

        private void OnDisable()
        {

            // Removes exactly the handlers that Start or OnEnable added, so disabling and enabling
            // again leaves no duplicate subscriptions.
            playerAttackTrigger1.EnemyAttacked -= FindEnemy;
            playerAttackTrigger2.EnemyAttacked -= FindEnemy;
            playerAttackTrigger3.EnemyAttacked -= FindEnemy;
            if (playerAttackTrigger4 != null)
            {
                playerAttackTrigger4.EnemyAttacked -= FindEnemy;
            }
            StopAllCoroutines();
        }

        private void SetState(State state)
        {
            // Each case acts only on a real change. Follow stops the attack loop, resumes the
            // agent and targets the player. Attack starts a new loop. Dead stops the loop and
            // halts the agent. The agent is touched only while it is enabled and on a NavMesh.
            switch (state)
            {
                case State.Follow:
                    if (currentState != State.Follow)
                    {
                        currentState = State.Follow;

                        if (attackEnemyCoroutine != null)
                        {
                            StopCoroutine(attackEnemyCoroutine);
                        }

                        if (agent.isActiveAndEnabled && agent.isOnNavMesh)
                        {
                            agent.isStopped = false;
                        }

                        FollowPlayer();
                    }
                    break;
                case State.Attack:
                    if (currentState != State.Attack)
                    {
                        currentState = State.Attack;
                        attackEnemyCoroutine = StartCoroutine(GetCloserAndAttack());
                        if (agent.isActiveAndEnabled && agent.isOnNavMesh)
                        {
                            agent.isStopped = false;
                        }
                    }
                    break;
                case State.Dead:
                    if (currentState != State.Dead)
                    {
                        currentState = State.Dead;

                        if (attackEnemyCoroutine != null)
                        {
                            StopCoroutine(attackEnemyCoroutine);
                        }
                        if (agent.isActiveAndEnabled && agent.isOnNavMesh)
                        {
                            agent.isStopped = true;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        bool IsInAttackRange()
        {
            // Requires enemy to be set; for example, an enemy 3 units away gives 9 < 16 with the
            // default range.
            if ((enemy.Position.position - transform.position).sqrMagnitude < attackRangeSqrDist)
            {
                return true;
            }
            return false;
        }

        IEnumerator GetCloserAndAttack()
        {
            WaitForSeconds wfs = new WaitForSeconds(1);
            while (enemy != null && !enemy.IsDead)
            {
                // Once a second, an enemy in range is faced, damaged and attacked with Attack1;
                // otherwise the AI is steered toward it.
                if (IsInAttackRange())
                {
                    transform.LookAt(enemy.Position);
                    enemy.GetHit(this, damage);
                    animal.Attack1 = true;
                }
                else
                {
                    animalAI.SetTarget(enemy.Position);
                }
                yield return wfs;
            }

            // The loop ends when the enemy is gone or dead; a living bot returns to Follow, and a
            // dead one stays Dead.
            if (!IsDead)
            {
                SetState(State.Follow);
            }
        }

        /// <summary>
        /// The newest reported enemy replaces any previous one, and the running attack loop picks
        /// it up. A dead bot attacks no more, and a bot the player's attack caught does not turn
        /// on itself.
        /// </summary>
        private void FindEnemy(IDamagable enemy)
        {

            this.enemy = enemy;
            // The enemy is stored before the check, so it holds the last reported target even when
            // the bot goes back to following.
            if (!enemy.IsDead && !IsDead && enemy != (IDamagable)this)
            {
                SetState(State.Attack);
            }
            else
            {
                if (!IsDead)
                {
                    SetState(State.Follow);
                }
            }
        }

        public void FollowPlayer()
        {
            animalAI.SetTarget(playerTransform);
        }

        /// <summary>
        /// A hit lowers health; the bot is dead once it reaches zero.
        /// </summary>
        public void GetHit(IDamagable damager, float damage)
        {
            // For example, with health 10 and damage 1 the tenth hit brings health to 0 and IsDead
            // becomes true; later hits go below zero, but Dead is entered only once.
            health -= damage;
            if (IsDead)
            {
                SetState(State.Dead);
            }
        }
    }
}
