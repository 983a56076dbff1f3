/*
 * Spins its object every frame by RotationPerSecond, scaled by frame time.
 */
using UnityEngine;

public class Rotater : MonoBehaviour
{
    public Vector3 RotationPerSecond;

    void Update()
    {
        transform.Rotate(RotationPerSecond * Time.deltaTime);
    }
}
