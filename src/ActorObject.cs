using ObneTra;

/// <summary>
/// A dungeon object (a chest, a gate): ActorManager adds it by name for E_DungeonObject in 2D
/// and 3D. A tap on it asks the server for the dungeon's next action.
/// </summary>
public class ActorObject : Actor
{
    void OnMouseUp()
    {
        if (UIManager.Instance.m_bSceneWhirl)
        {
            GameClient.Instance.MyDungeon.ApplyDungeonAction();
        }
    }
}
