using UnityEngine;

/// <summary>
/// Holds the name shown on a guild list row.
/// </summary>
public class TongUIMemberInfo : MonoBehaviour {
    public string playername;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
