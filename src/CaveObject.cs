/*
 * Keeps an optional light off at start, then switches it on when clicked, optionally destroying
 * this object.
 */
using UnityEngine;

public class CaveObject : MonoBehaviour
{
	public Light someLight;
	public bool destroyWhenClicked;
	
	void Start()
	{
		if (someLight != null)
			someLight.enabled = false;
	}
	
	void OnObjectClicked()
	{
		if (someLight != null)
			someLight.enabled = true;
		
		if (destroyWhenClicked)
			Destroy(gameObject);
	}
}
