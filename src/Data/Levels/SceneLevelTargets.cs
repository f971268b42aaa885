/*
 * An empty component that defines no data or behaviour.
 */
using UnityEngine;

namespace VallaTra.Data.Levels
{
    public class SceneLevelTargets : MonoBehaviour {
        
    }
}
