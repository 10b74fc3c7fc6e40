/*
 * Handles a clickable NPC in the 3D scene. On Start it takes its id from its object name and looks
 * up its name and talk text in TalkNpcTable. Hovering changes the cursor and tints its renderers.
 * A press freezes the local player. On release, either the player walks next to the NPC or the
 * NPC's menu is requested at once, with NpcMenuInfo filled first in both cases.
 */
using UnityEngine;
using ObneTra;

public class ActorNpc : Actor 
{
    TTalkNpc mNpcInfo;

    int mNpcID;
    string mNpcName;
    string mNpcTalk;
    public override void Start()
    {
        base.Start();
        ActorInfo t_ActorInfo = gameObject.GetComponent<ActorInfo>();
        // The object name, with the etype text removed, must be a plain integer, or int.Parse
        // throws. For example, "Npc12" with etype Npc gives 12.
        mNpcID = int.Parse(gameObject.name.Replace(t_ActorInfo.etype.ToString(), string.Empty));
        // An id missing from the table still keeps the parsed id but leaves the name and talk text
        // empty.
        if(TalkNpcTable.Instance.mTalkNpc.ContainsKey(mNpcID))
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
        
        // Only exact MeshRenderer and SkinnedMeshRenderer types are tinted. Reading .material
        // gives each renderer its own material instance.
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
                // Freezing on press stops the click from also starting a normal move; the move to
                // the NPC is issued on release.
                localActor.CanMove(false);//当按下的时候不让角色移动
            }
        }
    }
    
    /// <summary>
    /// NGUI clicks go through the same handler as a mouse release.
    /// </summary>
    public void OnNGUIClick()
    {
        OnMouseUp();
    }
    void OnMouseUp()
    {
        GameObject localPlayer = GameClient.Instance.PlayerObject;
        if (localPlayer != null)
        {
            // Vector from the NPC to the player, used for both the distance test and the approach
            // side.
            Vector3 dir = (localPlayer.transform.position - this.transform.position);
            Actor localActor = localPlayer.GetComponentInChildren<Actor>() as Actor;

            // Filled before the branch so either path sees this NPC's id, name and text.
            NpcMenuInfo.Instance.m_nNpcId = mNpcID;
            NpcMenuInfo.Instance.m_szName = mNpcName;
            NpcMenuInfo.Instance.m_szTalk = mNpcTalk;

            if (localActor != null)
            {
                localActor.ClearFlags();
                localActor.CanMove(false);
                // Beyond 2 units the player walks to one unit from the NPC on the player's side
                // and the menu id is stored on the actor. For example, a player 5 units away along
                // +x is sent to the NPC position plus (1, 0, 0). Closer than that, the pending id
                // is cleared to -1 and the menu is requested now.
                if (dir.magnitude > 2.0f)
                {
                    Vector3 newDir = dir.normalized;
                    localActor.MoveTo(this.transform.position + newDir);
                    localActor.openNpcMenuID = mNpcID;
                }
                else
                {
                    localActor.openNpcMenuID = -1;
                    GameClient.Instance.getMenu(mNpcID);
                 }
              }
         }
    }
}
