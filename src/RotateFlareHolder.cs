/*
 * Spins this object each frame about the down, left and back axes at 60, 30 and 12 degrees per
 * second.
 */
using UnityEngine;

public class RotateFlareHolder : UnityEngine.MonoBehaviour
{
    void Update()
    {
        this.transform.Rotate(Vector3.down * Time.deltaTime * 60);
        this.transform.Rotate(Vector3.left * Time.deltaTime * 30);
        this.transform.Rotate(Vector3.back * Time.deltaTime * 12);
    }
}
