using UnityEngine;

/// <summary>
/// Relays animation events from a clip to other objects; missing receivers are ignored.
/// </summary>
public class MobCreatRoleAniEvent : MonoBehaviour {
    public GameObject sendTarget;
	// Use this for initialization
    void Start()
    {
    }
    
	// Update is called once per frame
	void Update () {
	
	}

    void aniEnd(int type)
    {
        // Goes to the parent, so the clip object itself needs no aniEnd handler.
        gameObject.transform.parent.SendMessage("aniEnd", type, SendMessageOptions.DontRequireReceiver);
    }

    void DepthChange(int gender)
    {
        sendTarget.SendMessage("DepthChange", gender, SendMessageOptions.DontRequireReceiver);
    }
}
