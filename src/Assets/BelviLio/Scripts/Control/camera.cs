using UnityEngine;

public class camera : MonoBehaviour
{

    /// <summary>
    /// Only target.z is followed. The camera's x and y stay fixed.
    /// </summary>
    public Transform target;
    public Vector3 offset;

    private float Dist = 5.0f;

    void Update()
    {
        //Keeps the camera above the track, a little ahead of the target
        transform.position = new Vector3(0.0f, 10f, target.position.z + 3f);
    }
}
