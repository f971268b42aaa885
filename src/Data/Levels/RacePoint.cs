/*
 * A race checkpoint that reports the player entering it to its RaceQuest and serves as an arrow
 * target. It counts as active while its object is active in the hierarchy, and assigning IsActive
 * has no effect.
 */
using UnityEngine;

namespace VallaTra.Data.Levels
{
    public class RacePoint : MonoBehaviour, IArrowTarget
    {
        RaceQuest raceQuest;
        const string PLAYER_TAG = "Player";
        const string CONTESTANT_TAG = "Contestant";


        public bool IsActive { get => gameObject.activeInHierarchy; set { } }

        public float DistDrawArrow => 5f;

        public void Initialize(RaceQuest raceQuest)
        {
            this.raceQuest = raceQuest;
        }

        void OnTriggerEnter(Collider other)
        {
            if (other.tag.Contains(PLAYER_TAG))
            {
                raceQuest.PlayerEnter(this);
            }
        }

        public Transform GetTransform()
        {
            return transform;
        }
    }
}
