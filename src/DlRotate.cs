/*
 * Spins this object about its local z axis by val degrees per second.
 */
using UnityEngine;

public class DlRotate : MonoBehaviour 
{
    public float val;
	void Update () 
	{
		gameObject.transform.Rotate(Vector3.forward, Time.deltaTime * val);
	}
}
