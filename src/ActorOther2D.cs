using UnityEngine;

/// <summary>
/// Another player in the 2D city: ActorManager adds it by name for E_OtherPlayer, and it walks
/// where the server's S2C_PlayerMoveTo says.
/// </summary>
public class ActorOther2D : Actor2D
{
}
