/*
 * Holds the player index that the arena top list stores on each name label.
 */
using UnityEngine;
using ObneTra;

public class UIClickPlayerName : MonoBehaviour
{
	public GameObject mParentObj = null;
	public int mPlayerIndex = -1;

	void Start()
	{
	}	
	
	void Update()
	{
	}
}
