using UnityEngine;

/// <summary>
/// What ActorManager created an actor object as: its display name, type and table index.
/// </summary>
public class ActorInfo : MonoBehaviour
{
    public string displayname;
    public EActorType etype;
    public int index;
}
