/*
 * Handles a clickable NPC in the 2D scene. Setup, hover tinting and press handling match the 3D
 * NPC, but a click picks a random spot near the NPC for the player to approach. A mouse release
 * only acts while the UI manager's scene-whirl flag is set and no locked guide walker is found;
 * NGUI clicks skip that check and go straight to the approach logic.
 */
using UnityEngine;
using ObneTra;

public class ActorNpc2D : Actor2D
{
    TTalkNpc mNpcInfo;

    int mNpcID;
    string mNpcName;
    string mNpcTalk;
    public override void Start()
    {
        base.Start();
        ActorInfo t_ActorInfo = gameObject.GetComponent<ActorInfo>();
        // The object name minus the etype text must parse as an integer, or int.Parse throws.
        mNpcID = int.Parse(gameObject.name.Replace(t_ActorInfo.etype.ToString(), string.Empty));
        if (TalkNpcTable.Instance.mTalkNpc.ContainsKey(mNpcID))
        {
            mNpcInfo = TalkNpcTable.Instance.mTalkNpc[mNpcID];
            mNpcName = mNpcInfo.mName;
            mNpcTalk = mNpcInfo.mMessage;
        }
        else
        {
            mNpcInfo = null;
            mNpcName = string.Empty;
            mNpcTalk = string.Empty;
        }
    }

    void OnMouseEnter()
    {
        UICursor.Instance.ShowCursor("Npc");

        Renderer[] rens = gameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer ren in rens)
        {
            if(ren.GetType() == typeof(MeshRenderer))
            {
                MeshRenderer meshRenderer = ren as MeshRenderer;
                meshRenderer.material.color = Color.white;
            }
            else if(ren.GetType() == typeof(SkinnedMeshRenderer))
            {
                SkinnedMeshRenderer skinRenderer = ren as SkinnedMeshRenderer;
                skinRenderer.material.color = Color.white;
            }
        }
    }

    void OnMouseExit()
    {
        UICursor.Instance.ShowCursor("Normal");
        Renderer[] rens = gameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer ren in rens)
        {
            if(ren.GetType() == typeof(MeshRenderer))
            {
                MeshRenderer meshRenderer = ren as MeshRenderer;
                meshRenderer.material.color = Color.gray;
            }
            else if(ren.GetType() == typeof(SkinnedMeshRenderer))
            {
                SkinnedMeshRenderer skinRenderer = ren as SkinnedMeshRenderer;
                skinRenderer.material.color = Color.gray;
            }
        }
    }

    void OnMouseDown()
    {
        //鼠标按下时不能移动，只能在UP时才能移动过去
        GameObject localPlayer = GameClient.Instance.PlayerObject;
        if (localPlayer != null)
        {
            Actor localActor = localPlayer.GetComponentInChildren<Actor>() as Actor;
            if (localActor != null)
            {
                // Freezing on press keeps the click from starting an ordinary move before release.
                localActor.CanMove(false);//当按下的时候不让角色移动
            }
        }
    }

    public void OnNGUIClick()
    {
        OnNGUIMouseUp();
    }
    void OnNGUIMouseUp()
    {
        GameObject localPlayer = GameClient.Instance.PlayerObject;
        if (localPlayer != null)
        {
            // Both the spread of the random spot and the distance needed before walking are 50
            // units.
            float range = 50.0f;

            Vector3 dir = (localPlayer.transform.position - this.transform.position);
            // x is in [-50, 50] and y in [-50, 0], so the chosen spot is never above the NPC; z is
            // 0.
            Vector3 randomPos = new Vector3(Random.Range(-1.0f * range, range), Random.Range(-1.0f * range, 0.0f), 0.0f);
            Vector3 targetPos = this.transform.position + randomPos;

            // Vector from the random spot to the player; the walk target and mark offset come from
            // its direction.
            Vector3 dir2 = (localPlayer.transform.position - targetPos);

            Actor localActor = localPlayer.GetComponentInChildren<Actor>() as Actor;

            NpcMenuInfo.Instance.m_nNpcId = mNpcID;
            NpcMenuInfo.Instance.m_szName = mNpcName;
            NpcMenuInfo.Instance.m_szTalk = mNpcTalk;

            if (localActor != null)
            {
                localActor.ClearFlags();
                localActor.CanMove(false);
                // The player walks only when it is more than 50 units from both the NPC and the
                // random spot. For example, a player 30 units from the NPC gets the menu at once.
                if (dir2.magnitude > range && dir.magnitude > range)
                {
                    Vector3 newDir = dir2.normalized;
                    localActor.MoveTo(targetPos + newDir);
                    localActor.openNpcMenuID = mNpcID;
                    // The mark is placed at the NPC position plus the unit offset, not at the
                    // randomised walk target.
                    localActor.OnPlaceMark(this.transform.position + newDir);
                }
                else
                {
                    localActor.openNpcMenuID = -1;
                    GameClient.Instance.getMenu(mNpcID);
                }
            }
        }
    }

    void OnMouseUp()
    {
        // Without the scene-whirl flag a release does nothing. With it, a guide object tagged
        // tagGuid whose walker is locked clears the flag and cancels this release. The tagged
        // object must carry a UiGuiderWalker.
        if (UIManager.Instance.m_bSceneWhirl)
        {
            GameObject taskObj = GameObject.FindWithTag("tagGuid");
            if(taskObj != null)
            {
                if (taskObj.GetComponent<UiGuiderWalker>().IsLocked())
                {
                    UIManager.Instance.m_bSceneWhirl = false;

                    return;
                }
            }
        }
        else
        {
            return;
        }

        OnNGUIMouseUp();
    }
}
