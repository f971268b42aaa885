// Stand-in for the Malbers animal controller package (MalbersAnimations): Animal, its speed sets,
// the animator state hashes, the NavMesh AI driver and the player input component.
using UnityEngine;
using UnityEngine.AI;

namespace MalbersAnimations
{
    /// <summary>One speed set of the animal: extra movement (position) and animation speed (animator).</summary>
    [System.Serializable]
    public struct Speeds
    {
        public float position;
        public float animator;
    }

    /// <summary>Animator state tag hashes (Animator.StringToHash of the tag names in the package).</summary>
    public static class Hash
    {
        public static readonly int Tag_Locomotion = "Locomotion".GetHashCode();
        public static readonly int Tag_Jump = "Jump".GetHashCode();
        public static readonly int Action = "Action".GetHashCode();
    }

    /// <summary>The animator state the animal is in; only its tag is read.</summary>
    public struct AnimState
    {
        public int tagHash;
    }

    /// <summary>
    /// The animal controller. An action request (Action with ActionID, or SetAction) puts the animal
    /// in the Action state on its next frame; it plays for actionTime after the request is dropped,
    /// then the animal is back in locomotion. Attack1 is a one-frame trigger.
    /// </summary>
    public class Animal : MonoBehaviour
    {
        public Speeds walkSpeed = S, trotSpeed = S, runSpeed = S, swimSpeed = S;
        static readonly Speeds S = new Speeds { animator = 1f };
        public float attackStrength = 1f;
        public float actionTime = 1f;
        public bool SwimKostil;
        public bool Attack1;
        public bool Action;
        public int ActionID = -1;
        public AnimState CurrentAnimState = new AnimState { tagHash = Hash.Tag_Locomotion };
        float actionLeft;

        public void SetAction(int id)
        {
            ActionID = id;
            Action = true;
        }

        void Update()
        {
            Attack1 = false;
            if (Action && ActionID != -1)
            {
                CurrentAnimState.tagHash = Hash.Action;
                actionLeft = actionTime;
            }
            else if (actionLeft > 0 && (actionLeft -= Time.deltaTime) <= 0)
            {
                CurrentAnimState.tagHash = Hash.Tag_Locomotion;
            }
        }
    }

    /// <summary>Drives the object's NavMeshAgent: while a target is set, each frame it heads for the target.</summary>
    public class AnimalAIControl : MonoBehaviour
    {
        public Transform target;

        public void SetTarget(Transform target)
        {
            this.target = target;
        }

        void Update()
        {
            var agent = GetComponent<NavMeshAgent>();
            if (target != null && agent != null && agent.enabled) agent.destination = target.position;
        }
    }

    /// <summary>The player's input component; disabling it holds the player.</summary>
    public class MalbersInput : MonoBehaviour { }
}
