// Stand-in for NGUI's UIRoot: scales the UI hierarchy so that one unit is one pixel of a chosen screen height.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    /// <summary>
    /// Follow the screen height instead of manualHeight.
    /// </summary>
    public bool automatic = true;
    public int manualHeight = 720;

    int activeHeight
    {
        get { return Mathf.Max(2, automatic ? Screen.height : manualHeight); }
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
