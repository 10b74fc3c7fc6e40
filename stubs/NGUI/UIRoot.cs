// Stand-in for NGUI's UIRoot: scales the UI hierarchy so that one unit is one pixel of the screen height.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    /// <summary>
    /// Follow the screen height: the only mode here (the game never turns it off).
    /// </summary>
    public bool automatic = true;

    int activeHeight
    {
        get { return Mathf.Max(2, Screen.height); }
    }

    /// <summary>
    /// Keeps the scale at 2 / activeHeight, so the camera's two units of height are activeHeight
    /// pixels.
    /// </summary>
    void Update()
    {
        float size = 2f / activeHeight;
        Vector3 ls = transform.localScale;
        if (ls.x != size || ls.y != size || ls.z != size) transform.localScale = new Vector3(size, size, size);
    }
}
