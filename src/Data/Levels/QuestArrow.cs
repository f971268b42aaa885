/*
 * Quest arrow that points at the nearest active target. Enable gathers IArrowTarget components
 * from the quest objects and, if one of them is active, starts two coroutines. One turns the arrow
 * toward the current target every frame. The other picks the nearest active target again every 1.2
 * seconds and stops both coroutines once no active target is left. The arrow is shown only while
 * the nearest target is farther away than its DistDrawArrow, and Disable or deactivation stops the
 * coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VallaTra.Data.Levels
{
    public class QuestArrow : MonoBehaviour
    {
        [SerializeField]
        private Transform arrowTransform;

        private List<IArrowTarget> targets;

        private Transform currentTarget;

        private Coroutine pointOnTargetCr;
        private Coroutine recalculateTargetCr;

        private bool hasTargets;

        /// <summary>
        /// Reuses the target list across calls, clearing it first.
        /// </summary>
        internal void Enable(List<GameObject> questObjects)
        {
            if (targets != null)
            {
                targets.Clear();
            }
            else
            {
                targets = new List<IArrowTarget>();
            }

            for (int i = 0; i < questObjects.Count; i++)
            {
                // Includes targets on the quest object itself and on its active children.
                IArrowTarget[] foundTargets = questObjects[i].GetComponentsInChildren<IArrowTarget>();

                if (foundTargets != null && foundTargets.Length > 0)
                {
                    targets.AddRange(foundTargets);
                }
            }

            if (targets.Count > 0)
            {
                currentTarget = CalculateTarget();
                // Stays false when targets exist but none is active, and in that case no coroutine
                // starts.
                hasTargets = false;

                if (currentTarget != null)
                {
                    hasTargets = true;
                    pointOnTargetCr = StartCoroutine(PointOnTarget());
                    recalculateTargetCr = StartCoroutine(RecalculateTarget());
                }
            }
        }

        private IEnumerator RecalculateTarget()
        {
            WaitForSeconds wfs = new WaitForSeconds(1.2f);

            // Ends once CalculateTarget returns null, after stopping the pointing loop.
            while (hasTargets)
            {
                yield return wfs;
                currentTarget = CalculateTarget();

                if (currentTarget == null)
                {
                    hasTargets = false;
                    if (pointOnTargetCr != null)
                        StopCoroutine(pointOnTargetCr);
                }
            }
        }

        private IEnumerator PointOnTarget()
        {
            // Runs until RecalculateTarget, Disable or OnDisable stops it.
            while (true)
            {
                arrowTransform.LookAt(currentTarget);
                yield return null;
            }
        }

        private Transform CalculateTarget()
        {
            float distance = float.MaxValue;
            Vector3 pos = arrowTransform.position;

            IArrowTarget nearestTarget = null;
            Transform target = null;

            for (int i = 0; i < targets.Count; i++)
            {
                float currentDistance = Vector3.Distance(pos, targets[i].GetTransform().position);
                // Distance is measured for every target, but only active ones compete; because the
                // comparison is strict, the first of several equally distant targets wins.
                if (targets[i].IsActive && currentDistance < distance)
                {
                    nearestTarget = targets[i];
                    target = targets[i].GetTransform();
                    distance = currentDistance;
                }
            }

            if (nearestTarget != null)
            {
                // With DistDrawArrow 7, a nearest target 10 away shows the arrow, and one 5 away
                // hides it.
                arrowTransform.gameObject.SetActive(distance > nearestTarget.DistDrawArrow);
            }
            else
            {
                arrowTransform.gameObject.SetActive(false);
            }

            return target;
        }

        internal void Disable()
        {
            StopAllCoroutines();
            arrowTransform.gameObject.SetActive(false);
        }

        private void OnDisable()
        {
            StopAllCoroutines();
        }
    }
}
