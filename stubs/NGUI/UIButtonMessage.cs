// Stand-in for NGUI's UIButtonMessage: sends a message naming a function to a target when the button is clicked or pressed.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
    }

    /// <summary>
    /// Receiver of the message; this object when none is set.
    /// </summary>
    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;

    void OnHover(bool isOver)
    {
        if (enabled && ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut))) Send();
    }

    void OnPress(bool isPressed)
    {
        if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
    }

    void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick) Send();
    }

    /// <summary>
    /// Calls functionName on the target with this button's GameObject as the argument.
    /// </summary>
    void Send()
    {
        if (string.IsNullOrEmpty(functionName)) return;
        GameObject receiver = (target != null) ? target : gameObject;
        receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
