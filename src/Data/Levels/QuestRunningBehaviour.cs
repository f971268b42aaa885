/*
 * Moves an animal around a closed loop of points. Start sends it to the first point, and Update
 * picks the next one whenever the agent gets close, wrapping back to the first after the last.
 */
using VallaTra.Game;
using MalbersAnimations;
using UnityEngine;
using UnityEngine.AI;

namespace VallaTra.Data.Levels
{
    public class QuestRunningBehaviour : MonoBehaviour
    {
        public NavMeshAgent agent;
        public AnimalAIControl animalControl;
        private int currentPointIndex;
        public Transform[] points;
        RaceQuest quest;
        private bool lastFrameNavmeshEnabled;
        float timeDelay;

        void Start()
        {
            Initialize();
        }

        public void Initialize()
        {
            currentPointIndex = 0;
            lastFrameNavmeshEnabled = true;
            SetDestination(points[currentPointIndex]);
        }

        private void SetDestination(Transform point)
        {
            animalControl.SetTarget(point);
            agent.SetDestination(point.position);
        }

        private void Update()
        {
            timeDelay += Time.deltaTime;
            // The animal advances only when it is under 2 units from the target and at least 1.5
            // seconds have passed since the last advance. The agent must also be enabled both now
            // and on the previous frame, so the frame in which it becomes enabled again is
            // skipped.
            if (agent.isActiveAndEnabled && agent.remainingDistance < 2f && timeDelay > 1.5f && lastFrameNavmeshEnabled)
            {
                timeDelay = 0;
                currentPointIndex++;
                if (currentPointIndex < points.Length)
                {
                    SetDestination(points[currentPointIndex]);
                }
                else
                {
                    currentPointIndex = 0;

                    SetDestination(points[currentPointIndex]);
                }
            }
            lastFrameNavmeshEnabled = agent.isActiveAndEnabled;
        }
    }
}
