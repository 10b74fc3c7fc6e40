/*
 * Floats its object upward at 5*mSpeed units per second and destroys it mfLifeTime seconds after
 * Start.
 */
using UnityEngine;

public class BloodInfo : MonoBehaviour {
	
	float mStartTime;
	float mfLifeTime = 4.0f;
	int mSpeed = 5;
	// Use this for initialization
	void Start () {
		mStartTime = Time.time;
	}
	
	void FixedUpdate () {
		transform.Translate (Vector3.up*Time.deltaTime*5*mSpeed);
		if ((Time.time-mStartTime ) > mfLifeTime) {
			Destroy (gameObject);		
		}
	}
}
