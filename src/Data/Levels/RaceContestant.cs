/*
 * Runs an AI racer through a race quest's points. Initialize stores the quest and its points,
 * warps the agent to the start pose and, after 3 seconds, sends it toward the first point. Update
 * moves through the points and, after the last one, tells the quest once that this contestant
 * arrived.
 */
using VallaTra.Game;
using MalbersAnimations;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace VallaTra.Data.Levels
{
    public class RaceContestant : MonoBehaviour
    {
        public NavMeshAgent agent;
        public AnimalAIControl animalControl;
        int currentPointIndex;
        RacePoint[] points;
        RaceQuest quest;
        bool finished;
        bool started;
        float timeDelay;
        bool lastFrameNavmeshEnabled;

        public void Initialize(RaceQuest quest, Transform position)
        {
            this.quest = quest;
            this.points = quest.points;
            finished = false;
            started = false;
            agent.Warp(position.position);
            transform.rotation = position.rotation;
            currentPointIndex = 0;
            lastFrameNavmeshEnabled = true;
            StartCoroutine(StartContestant());
        }

        IEnumerator StartContestant()
        {
            yield return new WaitForSeconds(3f);
            SetDestination(points[currentPointIndex]);
            started = true;
        }

        private void SetDestination(RacePoint point)
        {
            animalControl.SetTarget(point.transform);
            agent.SetDestination(point.transform.position);
        }

        private void Update()
        {
            timeDelay += Time.deltaTime;
            // The racer advances only after the start delay and before it has finished. It also
            // needs to be under 2 units from the target, with at least 1.5 seconds since the last
            // advance and the agent enabled both now and on the previous frame.
            if (started && agent.isActiveAndEnabled && agent.remainingDistance < 2f && !finished && timeDelay > 1.5f && lastFrameNavmeshEnabled)
            {
                timeDelay = 0;
                currentPointIndex++;
                Debug.Log(currentPointIndex);
                if (currentPointIndex < points.Length)
                {
                    SetDestination(points[currentPointIndex]);
                }
                else
                {
                    // finished blocks any further advance or report.
                    finished = true;
                    quest.ContestantArrived(this);
                }
            }
            lastFrameNavmeshEnabled = agent.isActiveAndEnabled;
        }
    }
}
