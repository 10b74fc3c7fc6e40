/*
 * Holds two inspector-assigned object references and defines no behavior.
 */
using UnityEngine;

public class UIGameSlider : MonoBehaviour
{
    public GameObject mBackGround;
    public GameObject mParentObject;
}
