// Stand-in for UnityEngine.AI: a NavMeshAgent that walks in a straight line toward its destination each frame.
using System;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, stoppingDistance;
        public bool updatePosition = true, updateRotation = true;
        [NonSerialized] bool stopped, path;
        [NonSerialized] Vector3 dest, vel;
        /// <summary>
        /// True whenever the agent is active and enabled in this stub, while Unity's also needs the
        /// agent placed on a NavMesh.
        /// </summary>
        public bool isOnNavMesh => isActiveAndEnabled;
        public bool hasPath => path;
        public Vector3 velocity { get => vel; set => vel = value; }
        public bool isStopped { get => stopped; set { if (Check()) stopped = value; } }
        public Vector3 destination { get => path ? dest : transform.position; set => SetDestination(value); }
        public float remainingDistance => path ? Vector3.Distance(transform.position, dest) : 0f;
        bool Check()
        {
            if (isOnNavMesh) return true;
            Debug.LogError("\"" + name + "\" can only be used on an active agent that has been placed on a NavMesh.");
            return false;
        }
        public bool SetDestination(Vector3 target)
        {
            if (!Check()) return false;
            dest = target; path = true;
            return true;
        }
        public void ResetPath() { path = false; vel = Vector3.zero; }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; path = false; vel = Vector3.zero; return true; }
        void Update()
        {
            vel = Vector3.zero;
            if (!path || stopped || Time.deltaTime <= 0) return;
            var pos = transform.position;
            if (Vector3.Distance(pos, dest) <= Math.Max(stoppingDistance, 1E-4f)) return;
            // Full speed from the first frame, with an instant turn below, in this stub; Unity's
            // agent speeds up by its acceleration and turns at angularSpeed.
            var next = Vector3.MoveTowards(pos, dest, speed * Time.deltaTime);
            vel = (next - pos) / Time.deltaTime;
            if (updatePosition) transform.position = next;
            var flat = new Vector3(vel.x, 0, vel.z);
            if (updateRotation && flat.sqrMagnitude > 1E-8f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
