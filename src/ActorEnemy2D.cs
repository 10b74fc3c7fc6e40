using UnityEngine;
using ObneTra;

/// <summary>
/// An enemy of a 2D dungeon: ActorManager adds it by name for E_DungeonNpc. Dungeon sends
/// StartAction once it stands, and SetAuto before that when the server's action asks for an
/// automatic fight. The hero walks to it by itself then, or when the enemy is tapped; once the
/// hero is within the enemy's view range (enemy table), the fight is asked for.
/// </summary>
public class ActorEnemy2D : Actor2D
{
    bool mAuto;
    bool mActive;
    float mViewRange;

    public override void Start()
    {
        base.Start();
        if (EnemyTable.Instance.mEnemies.ContainsKey(index))
        {
            mViewRange = EnemyTable.Instance.mEnemies[index].mViewRange;
        }
        // The art faces right; the enemy faces the hero, who comes from the left.
        SetFacingLeft(true);
        PlayClip("idle", 1f);
    }

    void SetAuto()
    {
        mAuto = true;
    }

    void StartAction()
    {
        mActive = true;
    }

    void OnMouseUp()
    {
        if (mActive && UIManager.Instance.m_bSceneWhirl)
        {
            WalkHeroHere();
        }
    }

    void WalkHeroHere()
    {
        GameObject player = GameClient.Instance.PlayerObject;
        Actor hero = player != null ? player.GetComponentInChildren<Actor>() : null;
        if (hero != null)
        {
            hero.ClearFlags();
            hero.MoveTo(transform.position);
            hero.OnPlaceMark(transform.position);
        }
    }

    public override void Update()
    {
        base.Update();
        GameObject player = GameClient.Instance.PlayerObject;
        if (!mActive || player == null)
        {
            return;
        }
        if (mAuto)
        {
            mAuto = false;
            WalkHeroHere();
        }
        Vector3 apart = player.transform.position - transform.position;
        apart.z = 0;
        if (apart.magnitude <= mViewRange)
        {
            mActive = false;
            GameClient.Instance.MyDungeon.ApplyDungeonAction();
        }
    }
}
