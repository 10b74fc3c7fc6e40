/*
 * Adds no behavior: its only method, Start, has an empty body.
 */
using UnityEngine;

public class UIEmployHover : MonoBehaviour {

	void Start () 
    {
	    
	}
}
