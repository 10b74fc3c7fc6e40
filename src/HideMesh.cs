/*
 * Deactivates its GameObject and all of its children as soon as it wakes.
 */
using UnityEngine;

public class HideMesh : MonoBehaviour
{
	
	void Awake ()
	{
		gameObject.SetActiveRecursively(false);
	}
}
