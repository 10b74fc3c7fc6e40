/*
 * Spins its object about the local Z axis at 200 degrees per second.
 */
using UnityEngine;

public class BaseRotate : MonoBehaviour
{
    void Update()
    {
        
        transform.Rotate(Vector3.forward, Time.deltaTime * 200);

    }
}
