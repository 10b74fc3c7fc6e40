using UnityEngine;

/// <summary>
/// A role portrait of the old create-role screen: its job and gender (set in the prefab) and
/// whether its job pair and the portrait itself are selected (eSelectState values). A press is
/// reported to the screen with OnGetPressMessage.
/// </summary>
public class ClickCreate : MonoBehaviour
{
    public enum eSelectState
    {
        iUnSelect,
        iSelected,
    }

    public int mJobId;
    public int mGenderId;
    public int mSelGroupState = (int)eSelectState.iUnSelect;
    public int mSelState = (int)eSelectState.iUnSelect;

    void OnPress(bool isDown)
    {
        if (isDown)
        {
            SendMessageUpwards("OnGetPressMessage", gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}
