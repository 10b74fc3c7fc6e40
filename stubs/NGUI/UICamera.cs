// Stand-in for NGUI's UICamera (project-modified: g_MouseMessageProcessed): only the input state the game reads (no input reaches the engine stand-in; the start program sends the touch messages).
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static Camera lastCamera;
    public static RaycastHit lastHit;
    public static Vector2 lastTouchPosition = Vector2.zero;

    /// <summary>
    /// Set by a drag handler that consumed the current drag.
    /// </summary>
    public static bool g_MouseMessageProcessed = false;
}
