/*
 * Component that holds one public string, PRITag, which defaults to "9".
 */
using UnityEngine;

public class tagCtrl : MonoBehaviour 
{
    public string PRITag = "9";
}
