/*
 * Resets the UISlider on the same object to 0 on each new message; its OnScroll handler does
 * nothing.
 */
using UnityEngine;
using ObneTra;

public class NGUISliderScroll : MonoBehaviour
{
    UISlider sliderScript;
    // Use this for initialization
    void Start()
    {
        sliderScript = gameObject.GetComponent<UISlider>();

    }

    public void OnNewMessage()
    {
        sliderScript.sliderValue = 0;
    }

    void OnScroll(float val)
    {

    }
}
