/*
 * On start, immediately loads lh_InitScene; Update does nothing.
 */
using UnityEngine;

public class EmptyTest : MonoBehaviour
{
	void Start ()
	{
		Application.LoadLevel("lh_InitScene");
	}
	
	void Update ()
	{
	
	}

}
