/*
 * Chooses an atlas path and sprite name for a UISprite from a table type and two keys, a number
 * (mDungeonID) and a string (mID), then applies them. Setting TableType runs UpdateSprite, which
 * reads the matching table or the player's job and gender. Setting DungeonID or TableID only
 * stores the key, so TableType must be set after them. When DownloadManager already holds the
 * atlas it is applied at once; otherwise a delayed download is queued, and onAtlasDownloaded
 * applies it only if it still matches the current path. For eet_role_ex2d the loaded object builds
 * a UISpriteEx2D instead, and talk and menu NPC atlas paths go into a static list, shared by all
 * instances, that UnLoadAsset empties.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;


//这是一种小型的实现
//可以简单的显示怪物，技能，自己，任务目标的等等的icon
//修改为从表格读取文件，减少数据传输
public class DungeonIcon : MonoBehaviour
{
    public bool mUnLoadAssertWhenDisable = false;
    /// <summary>
    /// Selects the branch in UpdateSprite; every value except ett_none has one.
    /// </summary>
    public enum enTableType
    {
        ett_none,
        ett_talknpc,    //这些是显示用的NPC图标
        ett_dungeon,
        ett_uitask,     //主界面的任务头像
        ett_tec,
        ett_item,
        ett_normalnpc,     //这是任务状态栏中的NPC
        ett_myhalfbody,    //玩家的半身像
        ett_MainRoleHeadIcon,       //主界面左上方的头像
        ett_formationheadicon,
        ett_menunpc,
        ett_itemcolorboard,      //主界面的背包按钮
        eet_role_ex2d,
        eet_url_name,
        eet_url_job_headicon,
        ett_stoneitem,
        ett_mainhead,


    };

    /// <summary>
    /// Tint applied together with the sprite; the stone and item branches overwrite it.
    /// </summary>
    public Color mColor = Color.white;
    /// <summary>
    /// When true, the sprite is sized to its image; when false, only formation head icons are given
    /// a fixed 82 by 82 scale.
    /// </summary>
    public bool mAdjustSize = true;

    /// <summary>
    /// Numeric key read as a dungeon, NPC, role or tech ID depending on the type; 0 and -1 pick
    /// special cases in some branches.
    /// </summary>
    public int mDungeonID;
    /// <summary>
    /// String key; for item types it has the form type_subtype, for example 3_2.
    /// </summary>
    string mID;
    /// <summary>
    /// Path relative to the resource address; for eet_url_name, the caller sets it and iconName,
    /// and they are used as they are.
    /// </summary>
    public string iconAtlasUrl;
    public string iconName;
    public int mLevelLimitation;

    public UISprite icon;
    enTableType mTabletype;

    /// <summary>
    /// Static, so all icons share it; it holds each path at most once.
    /// </summary>
    static List<string> mListWantUnLoad = new List<string>();

    void Start()
    {
        // Falls back to a UISprite on the same object; UpdateSprite repeats this because it can
        // run from a setter before Start.
        if (icon == null)
        {
            icon = gameObject.GetComponent<UISprite>();
            if (icon==null)return;
        }
    }

    public enTableType TableType
    {
        get { return mTabletype; }
        // Every assignment, even of the same value, runs UpdateSprite.
        set
        {
            mTabletype = value;
            UpdateSprite();
        }
    }

    public int DungeonID
    {
        get { return mDungeonID; }
        set
        {
            // Stores only; nothing is redrawn until TableType is set.
            mDungeonID = value;
        }
    }
    public string TableID
    {
        get { return mID; }
        set
        {
            mID = value; 
        }
    }
    /// <summary>
    /// Unloads the queued paths in the order they were added until the list is empty.
    /// </summary>
    public static void UnLoadAsset()
    {
        while (mListWantUnLoad.Count > 0)
        {
            string mOne = mListWantUnLoad[0];
            DownloadManager.Instance.UnloadRes(mOne);
            mListWantUnLoad.RemoveAt(0);
        }
    }
    public List<SubItem> mSubItems;
    public Dictionary<ItemElementType, int> mElements;
    public void OnDisable()
    {
       
    }

    public void UpdateSprite()
    {
        // Unless the type is eet_url_name, nothing happens for ett_none or when neither key is set
        // (mDungeonID 0 and mID null).
        if(mTabletype != enTableType.eet_url_name){
            if (mTabletype == enTableType.ett_none || (mDungeonID == 0 && mID == null))
                return;
        }
        // An item whose first token is 14 switches to ett_stoneitem for this and every later
        // update; for example, mID 14_305 takes the stone branch below.
        if (mTabletype == enTableType.ett_item)
        {
            string[] Tokens = mID.Split('_');
            if (Tokens.Length < 2)
            {
                Global.DebugLog("error MID format" + mID);
                return;
            }
            
            int itemType = int.Parse(Tokens[0]);
            if (itemType == 14)
            {
                mTabletype = enTableType.ett_stoneitem;
            }

        }
        //根据相应的类型和数据产生相应的图标
        if (mTabletype == enTableType.ett_dungeon)
        {
            Dictionary<int, TDungeon> mListDungeon = DungeonTable.Instance.mDungeons;

            // A dungeon ID that is missing from the table and is not -1 keeps the previous path
            // and name.
            if (mListDungeon.ContainsKey(mDungeonID))
            {
                TDungeon da = mListDungeon[mDungeonID];
                iconAtlasUrl = "atlas/headicon.unity3D";
                iconName = da.mIconName;
            }
            else if (mDungeonID == -1)   //取无名
            {
                iconAtlasUrl = "atlas/headicon.unity3D";
                iconName = "element_wenhao";
            }
        }
        else if (mTabletype == enTableType.ett_talknpc || mTabletype == enTableType.ett_menunpc)
        {
            Dictionary<int, TTalkNpc> mListTalkNpc = TalkNpcTable.Instance.mTalkNpc;
            // Unknown NPC IDs fall back to a fixed sprite in the talk NPC atlas.
            if (mListTalkNpc.ContainsKey(mDungeonID))
            {
                TTalkNpc tt = mListTalkNpc[mDungeonID];
                iconAtlasUrl = "atlas/" + tt.mAtlas + ".unity3D";
                iconName = tt.mSpriteName;
            }
            else
            {
                iconAtlasUrl = "atlas/talknpcatlas.unity3D";
                iconName = "2_0";
            }
        }
        else if (mTabletype == enTableType.ett_uitask)
        {
            iconAtlasUrl = "atlas/item.unity3D";
            iconName = mID;
        }
        else if (mTabletype == enTableType.ett_tec)
        {
            iconAtlasUrl = "atlas/techiconatlas.unity3D";
            // Uses the first four characters of the ID, so 10230 gives 1023; the ID needs at least
            // four digits.
            iconName = mDungeonID.ToString().Substring(0, 4);
        }
        else if (mTabletype == enTableType.ett_MainRoleHeadIcon)
        {
            iconAtlasUrl = "atlas/headicon.unity3D";
            // The sprite is named job_gender, so job 2 and gender 1 give 2_1.
            iconName = ((int)GameClient.Instance.MyAccount.mJob).ToString()+"_"+GameClient.Instance.MyAccount.mGender.ToString();
            
        }
        else if (mTabletype == enTableType.eet_url_job_headicon)
        {
            iconAtlasUrl = "atlas/headicon.unity3D";
           
            iconName = mID;
        }
        else if (mTabletype == enTableType.ett_formationheadicon)
        {
            Dictionary<int, TRole> mListRole = RoleTable.Instance.mRoleInfo;
            // Order matters: the MobRoleUI key wins, then ID 0 means the player's own head, then
            // the role table; any other ID leaves the sprite as it is.
            if (mID == "MobRoleUI")
            {
                iconAtlasUrl = "atlas/headicon.unity3D";
                iconName = mID;
            }
            else if (mDungeonID == 0)
            {
                iconAtlasUrl = "atlas/headicon.unity3D";
                iconName = ((int)GameClient.Instance.MyAccount.mJob).ToString() + "_" + GameClient.Instance.MyAccount.mGender.ToString();
            }
            else if (mListRole.ContainsKey(mDungeonID))
            {
                TRole tr = mListRole[mDungeonID];
                iconAtlasUrl = "atlas/headicon.unity3D";
                iconName = tr.mRoleSpriteName;
            }
            else
            {
                return;
            }
        }
        else if (mTabletype == enTableType.ett_mainhead)
        {
            Dictionary<int, TRole> mListRole = RoleTable.Instance.mRoleInfo;
            // Only ID 0 is handled, giving the player's head with an m prefix, for example m2_1.
            if (mDungeonID == 0)
            {
                iconAtlasUrl = "atlas/headicon.unity3D";
                iconName = "m"+((int)GameClient.Instance.MyAccount.mJob).ToString() + "_" + GameClient.Instance.MyAccount.mGender.ToString();
            }
            else
            {
                return;
            }
        }
        else if(mTabletype == enTableType.ett_itemcolorboard)
        {
            iconAtlasUrl = "atlas/item.unity3D";
            // The path is set before parsing, so it changes even when the key is malformed. An
            // unknown subtype falls back to subtype 1. The sprite name is the item quality,
            // prefixed with Stone for item type 14, so quality 3 gives Stone3.
            string [] itemType = mID.Split('_');
            if (itemType.Length < 2)
            {
                Global.DebugLog("error MID format" + mID);
                return;
            }
            TItem item = ItemTable.Instance.getItemInfo(int.Parse(itemType[0]), int.Parse(itemType[1]));
            if(item == null)
            {
                item = ItemTable.Instance.getItemInfo(int.Parse(itemType[0]),1);
                if(item == null)
                    return;
            }
            if(item.mType == 14)
               iconName = "Stone" + item.mQuality;
            else
              iconName = item.mQuality.ToString();
        }
        else if (mTabletype == enTableType.ett_stoneitem)
        {
            if (mID == null)
                return;
            string[] Tokens = mID.Split('_');
            if (Tokens.Length < 2)
            {
                Global.DebugLog("error mID format" + mID);
                return;
            }
            // With mID 14_305, the quality is 305 and the sprite is 14_5 from 305 % 100; the
            // colour key is characters 1-2, which is 05. The quality needs at least three digits.
            int quality = int.Parse(Tokens[1]);
            int quality2 = quality%100;
            iconAtlasUrl = "atlas/item.unity3D";
            iconName = "14" + "_" + quality2; 
            string waixingfu  = quality.ToString().Substring(1,2);
            mColor = (Color)MobStoneManager.Instance.mColorDict[waixingfu];
        }
        else if (mTabletype == enTableType.ett_item)
        {//玩家的物品类型
            // The tint is reset first so a reused icon does not keep an earlier colour.
            mColor = Color.white;
            if (mID == null)
                return;
            string[] Tokens = mID.Split('_');
            if (Tokens.Length < 2)
            {
                Global.DebugLog("error MID format" + mID);
                return;
            }
            int itemType = int.Parse(Tokens[0]);
            int itemsubType = int.Parse(Tokens[1]);
            if (itemType == 13)     //对于木乃伊卡片而言，没有等级，默认用1来作为图标显示
                itemsubType = 1;
            TItem item = ItemTable.Instance.getItemInfo(itemType, itemsubType);
            if (item == null)
            {
                return;
            }


            // The item's own atlas and picture name are used.
            iconAtlasUrl = "atlas/" + item.mPicAtlas + ".unity3D";
            if (iconAtlasUrl == string.Empty)
                return;
            iconName = item.mPicName;
            if (iconName == string.Empty)
                return;
            // Type 7 items whose picture name starts with 721 and is under five characters are
            // tinted by quality: 5 is orange, 4 is purple and anything else is blue, all slightly
            // translucent. Other type 7 pictures stay white.
            if (itemType == 7)
            {
                if (iconName.Substring(0, 3) == "721" && iconName.Length < 5)
                {
                    if (item.mQuality == 5)
                    {
                        mColor = new Color32(255, 181, 000, 240);
                    }
                    else if (item.mQuality == 4)
                    {
                        mColor = new Color32(191, 057, 255, 240);
                    }
                    else
                    {
                        mColor = new Color32(055, 121, 255, 240);
                    }
                }
                else
                {
                    mColor = Color.white;
                }
            }
        }
        
        else if (mTabletype == enTableType.ett_normalnpc)
        {
            // mID is itself the sprite name in the head icon atlas.
            if (mID == string.Empty)
                return;
            iconAtlasUrl = "atlas/headicon.unity3D";
            iconName = mID;
        }
        else if (mTabletype == enTableType.ett_myhalfbody)
        {
            //玩家当前的半身像，通过从数据库中获取
            Dictionary<int, TTalkNpc> mListTalkNpc = TalkNpcTable.Instance.mTalkNpc;
            // The key is job * 10 + gender, so job 3 and gender 1 give 31; missing keys fall back
            // to a fixed sprite.
            int halflength = (int)GameClient.Instance.MyAccount.mJob * 10 + GameClient.Instance.MyAccount.mGender;
            if (mListTalkNpc.ContainsKey(halflength))
            {
                TTalkNpc tt = mListTalkNpc[halflength];
                iconAtlasUrl = "atlas/" + tt.mAtlas + ".unity3D";
                iconName = tt.mSpriteName;
            }
            else
            {
                iconAtlasUrl = "atlas/talknpcatlas.unity3D";
                iconName = "npctzyh";
            }
        }
        else if (mTabletype == enTableType.eet_role_ex2d)
        {
            // An ID of -1 means the player's own model path, built from job, gender and cloth
            // level; any other ID must be in the role table.
            if(mDungeonID == -1)
            {
                iconAtlasUrl = Global.getModelResPath(-1, (int)GameClient.Instance.MyAccount.mJob, GameClient.Instance.MyAccount.mGender, GameClient.Instance.getRoleClothLevel());
            }
            else
            {
                iconAtlasUrl = RoleTable.Instance.mRoleInfo[mDungeonID].mModelUrl;
            }
        }
        else if (mTabletype == enTableType.eet_url_name)
        {
            // Proceeds only when both caller-set values are non-empty.
            if(iconAtlasUrl == string.Empty || iconName == string.Empty)
            {
                return;
            }
            

        }
        else
            return;
        
        // NPC atlases are queued for UnLoadAsset, and the scan keeps each path in the list only
        // once.
        if (mTabletype == enTableType.ett_talknpc || mTabletype == enTableType.ett_menunpc)
        {
            int i;
            for (i = 0; i < mListWantUnLoad.Count; i++)
            {
                if (mListWantUnLoad[i] == iconAtlasUrl)
                    break;
            }
            if (i >= mListWantUnLoad.Count)
            {
                mListWantUnLoad.Add(iconAtlasUrl);
            }
        }
        // The local copy is tried first; a download is queued only on a miss.
        GameObject obj = DownloadManager.Instance.GetLocalResource(iconAtlasUrl) as GameObject;

        if (icon == null)
        {
            icon = gameObject.GetComponent<UISprite>();
        }

        if (obj != null)
        {
            if (mTabletype == enTableType.eet_role_ex2d)
            {
                CreateEx2dSprite(obj);
                return;
            }
            else
            if (icon != null)
            {
                icon.atlas = obj.GetComponent<UIAtlas>();
                icon.spriteName = iconName;
                icon.color = mColor;
                if (mAdjustSize)
                {
                    icon.MakePixelPerfect();
                }
                else
                {
                    if (TableType == enTableType.ett_formationheadicon)
                        icon.transform.localScale = new Vector3(82, 82, 1);
                }
                if (mTabletype == enTableType.ett_item)
                {
                    BoxCollider bc = icon.GetComponent<BoxCollider>();
                    if (bc != null)
                    {
                      // Sizes the collider inversely to the icon's scale so it covers 98 units in
                      // its parent's space; at a scale of 49 the size is 2.
                      bc.size = new Vector3(98 / icon.transform.localScale.x, 98 / icon.transform.localScale.y, 1);
                    }
                }
               
            }
        }
        else
        {
            sDownloadInfo info = new sDownloadInfo();
            info.path = UnityNetWork.Instance.ResIPAddress + iconAtlasUrl;
            string[] tokens = iconAtlasUrl.Split('/');
            // The download name is the last path segment without its extension, so
            // atlas/item.unity3D gives item, which onAtlasDownloaded later compares with the atlas
            // name.
            string name = tokens[tokens.Length - 1].Replace(".unity3D", string.Empty);
            info.name = name;
            info.type = eDownloadResType.T_GameObject;
            info.callback = new ProcessBarCallBack(onAtlasDownloaded);
            DownLoadConfig.LoadDelayedRes(info);
        }
    }

    void CreateEx2dSprite(UnityEngine.Object obj)
    {
        // Needs a UISpriteEx2D on this object; a temporary copy of the loaded object supplies the
        // exSpriteAnimation and is destroyed afterwards.
        UISpriteEx2D ueix = gameObject.GetComponent<UISpriteEx2D>();
        if (ueix == null)
            return;
        GameObject go = GameObject.Instantiate(obj) as GameObject;

        ueix.BuildFromEx2d(go.GetComponentInChildren<exSpriteAnimation>());
        GameObject.Destroy(go);
    }

    public void onAtlasDownloaded(string name, UnityEngine.Object obj, eDownloadResType downloadType, byte byDownloadState)
    {
        // Ex2d results are used without the name check below.
        if (mTabletype == enTableType.eet_role_ex2d)
        {
            CreateEx2dSprite(obj);
            return;
        }
        //有可能下载比请求慢..所以需要更新
        if (icon != null)
        {
            UIAtlas ita = (obj as GameObject).GetComponent<UIAtlas>();
            string[] aa = iconAtlasUrl.Split('/');
            string nameab = aa[aa.Length - 1].Replace(".unity3D", string.Empty);

            // Drops a download that no longer matches the current path, such as an item atlas
            // arriving after the icon switched to head icons.
            if (ita.name != nameab)
                return;
            icon.atlas = ita;
            icon.spriteName = iconName;
            icon.color = mColor;
            if (mAdjustSize)
            {
                icon.MakePixelPerfect();
            }
            else
            {
                if (TableType == enTableType.ett_formationheadicon)
                    icon.transform.localScale = new Vector3(82, 82, 1);
            }
            if (mTabletype == enTableType.ett_item)
            {
                BoxCollider bc = icon.GetComponent<BoxCollider>();
                if (bc != null)
                {
                    bc.size = new Vector3(98 / icon.transform.localScale.x, 98 / icon.transform.localScale.y, 1);
                }
            }
        }
    }

}
