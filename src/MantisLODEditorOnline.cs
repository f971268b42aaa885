#if UNITY_ANDROID
using UnityEngine.Networking;
#endif
using UnityEngine;

public class MantisLODEditorOnline : MonoBehaviour
{
}
