/*
 * Plays a full-screen logo movie, then loads the init scene once 2.5 seconds of game time have
 * passed.
 */
using UnityEngine;

public class Intro : MonoBehaviour
{	
	private float	time;
	
	void	Start()
	{
		time = Time.time;
		Handheld.PlayFullScreenMovie("logo.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);		
	}
	
	void	Update()
	{
		if ((Time.time - time) > 2.5f)
		{
			Application.LoadLevel("lh_InitScene");
		}
	}
}
