/*
 * Places the children in a grid on Start, filling each row of column cells before starting the
 * next; x steps by width plus interw and y by height plus interh.
 */
using UnityEngine;

public class gridGroup : MonoBehaviour {

	public int column=1;
	public int width=0;
	public int height=0;
	public int interw=0;
	public int interh=0;
	// Use this for initialization
	void Start () {
		calcAllignment();
	}

	// Update is called once per frame
	void Update () {
	}


	public void calcAllignment()
	{
		for (int i = 0; i < gameObject.transform.GetChildCount(); i++)
		{
			if (column <= 0)
			{
				return;
			}
			// Example: column 3, width 100, interw 10, height 50 and interh 5 put child 4 at (110,
			// 55, 0).
			int x = i % column * (width + interw);
			int y = i / column * (height + interh);
			gameObject.transform.GetChild(i).transform.localPosition = new Vector3(x, y, 0);
		}
	}
}
