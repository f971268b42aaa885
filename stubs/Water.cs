// Stand-in for the engine's standard-assets Water component: a plain marker on the water object.
using UnityEngine;

public class Water : MonoBehaviour { }
