/// <summary>
/// Distinguishes the current player from other players and from dialog, dungeon and boss-fight
/// actors.
/// </summary>
public enum EActorType
{
	E_OtherPlayer,
	E_CurPlayer,
	E_DialogNpc,
	E_DungeonNpc,
	E_DungeonFighter,
	E_DungeonObject,
	E_BossFightNpc
};
