// Stand-in for NGUI's UIDrawCall: only its Clipping enum is used (nothing is drawn here).
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping
    {
        None,
        HardClip,
        AlphaClip,
        SoftClip,
    }
}
