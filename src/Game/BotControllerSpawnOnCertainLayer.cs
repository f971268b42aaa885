/*
 * Bot spawner that only accepts points lying over a chosen layer. After the usual downward ray
 * lands on an allowed surface, a second ray continues down from that hit. The point it reaches is
 * returned only when its collider is on skipToIntersectionToLayer.
 */
using UnityEngine;
using UnityEngine.AI;

namespace VallaTra.Game
{
    public class BotControllerSpawnOnCertainLayer : BotController
    {
        [SerializeField]
        private LayerMask skipToIntersectionToLayer;

        /// <summary>
        /// A point that fails the second check is skipped and another one is tried.
        /// </summary>
        protected override Vector3? FindPositionForSpawn()
        {
            const int maxTry = 50;
            for (var a = 0; a < maxTry; a++)
            {
                var randomCirclePosition = Random.insideUnitCircle * spawnMaxRadius;
                var pivotPositionVector = new Vector3(randomCirclePosition.x, 500, randomCirclePosition.y);
                var randomPosition = pivotPositionVector + player.position;

                if (Vector3.Distance(new Vector3(randomPosition.x, 0, randomPosition.z),
                        new Vector3(player.transform.position.x, 0, player.transform.position.z)) < spawnMinRadius) continue;

                var hit = new RaycastHit();
                Physics.Raycast(new Ray(randomPosition, -Vector3.up), out hit, 1500f, raycastMask);
                if (hit.collider != null && (allowToSpawnMask & 1 << hit.collider.gameObject.layer) == 1 << hit.collider.gameObject.layer)
                {
                    // Starts at the first hit with a 100-unit range and the same mask. It
                    // overwrites hit, so the point returned is the lower surface, not the first
                    // one.
                    if (!Physics.Raycast(hit.point, -Vector3.up, out hit, 100, raycastMask))
                    {
                        continue;
                    }
                    // Same bit test as the first hit, but against skipToIntersectionToLayer. A
                    // miss here falls through to the next try.
                    if (hit.collider != null && (skipToIntersectionToLayer & 1 << hit.collider.gameObject.layer) == 1 << hit.collider.gameObject.layer)
                    {
                        return hit.point;
                    }
                }
            }
            return null;
        }
    }
}
