/*
 * Holds inspector references to the night sky, the light and the day and night water materials;
 * Start is empty.
 */
using UnityEngine;

namespace VallaTra.Game
{
    public class DayTimeController : MonoBehaviour
    {
        public Material nightSky;
        public Light light;

        public MeshRenderer water;

        public Material dayWater;
        public Material nightWater;

        void Start()
        {

        }
    }
}
