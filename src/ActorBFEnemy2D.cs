/// <summary>
/// The world boss in its 2D map: ActorManager adds it by name for E_BossFightNpc. BossFight turns
/// its sprite to face the heroes and sends StartAction when it stands and after each fight; the
/// fights themselves come from the server.
/// </summary>
public class ActorBFEnemy2D : Actor2D
{
    void StartAction()
    {
        PlayClip("idle", 1f);
    }
}
