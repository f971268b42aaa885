/*
 * Component on every spawned bot that records which spawner placed it.
 */
using UnityEngine;

namespace VallaTra.Game
{
    public class Bot : MonoBehaviour
    {
        [ReadOnly] 
        public Spawner spawner;
    }
}
