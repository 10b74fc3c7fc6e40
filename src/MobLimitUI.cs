/*
 * Builds a hint panel that offers a fixed set of places to go next, each row shown with a
 * description, a button label and an icon. Awake gives every child label the shared font, fills
 * mEle with four entries, sets the header texts and clones one template row per entry into the
 * grid. Each clone is named by its list index. When a child button reports a click,
 * OnGetChildrenMessage parses that name back to find which entry's target UI to open. A child
 * named "close" closes this UI instead.
 */
using System.Collections.Generic;
using UnityEngine;
using ObneTra;

public class MobLimitUI : UiBase
{
    public GameObject mTemplate;
    public UIGrid mGridItem;
    public UILabel mTiliTip;
    public UILabel mTip;
    public UIAtlas mAtlas;
    public UILabel mTitle;

    /// <summary>
    /// The order of entries matters: each row is named after its index here, and the click handler
    /// maps a row back to its entry by that index.
    /// </summary>
    List<ElementCfg> mEle = new List<ElementCfg>();
    private void Awake()
    {
        mFont = ObneTra.UIManager.Instance.MyFont;
        UILabel[] labels = this.gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
        {
            label.font = mFont;
        }
        mEle.Add(new ElementCfg(9, string.Empty, "1011", "MobDungeonBoardUI", "前往", "扫荡副本获取经验，同时还能获得功勋和装备合成材料"));
        mEle.Add(new ElementCfg(0, string.Empty, "日常", "MobDailyUI", "前往", "进入日常面板，看看今天还有那些事情没有完成"));
        mEle.Add(new ElementCfg(0, string.Empty, "好友", "MobFriendUI", "前往", "看看好友们在不在线，和他们聊聊天，看看他们在做什么"));
        mEle.Add(new ElementCfg(0, string.Empty, "sit", "MobXiuXingUI", "前往", "今天到此为止吧，下线休息，离线修炼还能恢复体力"));
       
        mTip.text = "当前等级不足，无法接取任务。你可以试试：";
        mTiliTip.text = "体力每15分钟恢复5点，每日12:00-13:00,18:00-19:00上线可以额外获得60点体力";
        mTitle.text = "提示界面";
        mTip.MakePixelPerfect();
        mTiliTip.MakePixelPerfect();
        mTitle.MakePixelPerfect();
        // Takes the atlas from the first UISprite under this object, so plain-sprite icons reuse
        // the panel's own atlas.
        mAtlas = GetComponentInChildren<UISprite>().atlas;
        InitChoose();
    }
    void InitChoose()
    {
        for (int i = 0; i != mEle.Count; i++)
        {
            // Naming the clone "0", "1", … is what lets OnGetChildrenMessage recover the entry
            // with int.Parse.
            GameObject cloned = mGridItem.AddChildFromTemplate(mTemplate, i.ToString(), true);
            cloned.transform.FindChild("content").GetComponent<UILabel>().text = mEle[i].desc;
            cloned.transform.FindChild("content").GetComponent<UILabel>().MakePixelPerfect();
            cloned.transform.FindChild("comein").GetComponent<UILabel>().text = mEle[i].btnLabel;
            cloned.transform.FindChild("comein").GetComponent<UILabel>().MakePixelPerfect();
            DungeonIcon icon = cloned.transform.FindChild("icon").GetComponent<DungeonIcon>();
            // icontype 0 means a plain sprite looked up by spriteName in mAtlas. Any other value
            // makes the icon a DungeonIcon: spriteName is parsed as the dungeon ID and icontype is
            // cast to enTableType. For example, an entry with icontype 9 and spriteName "1011"
            // gets DungeonID 1011 and TableType (enTableType)9.
            if (mEle[i].icontype == 0)
            {
                if (string.IsNullOrEmpty(mEle[i].atlasPath))
                {
                    UISprite sprite = icon.GetComponent<UISprite>();
                    sprite.atlas = mAtlas;
                    sprite.spriteName = mEle[i].spriteName;
                    sprite.depth = 3;
                    sprite.MakePixelPerfect();
                }
                else
                { }
            }
            else
            {
                icon.DungeonID = int.Parse(mEle[i].spriteName);
                icon.mAdjustSize = false;
                icon.TableType = (DungeonIcon.enTableType)mEle[i].icontype;
                UISprite sprite = icon.GetComponent<UISprite>();
                sprite.transform.localScale = new Vector3(84, 84, 1);
            }
        }
        mGridItem.Reposition();
    }
    public override void OpenWindow()
    {
        base.OpenWindow();
        // Hides the template after opening so it never shows as an extra row beside its clones.
        mTemplate.SetActiveRecursively(false);
    }
    void Start()
    {

    }
    void Update()
    {

    }
    void OnGetChildrenMessage(GameObject obj)
    {
        if (obj.name == "close")
        {
            ObneTra.UIManager.Instance.CloseUi(this.name);
        }
        else if (obj.name == "btn")
        {
            // The clicked button's parent is a cloned row whose name is its index, so this yields
            // the matching mEle entry.
            int a = int.Parse(obj.transform.parent.name);
            GameClientAssist.OpenUIByName(mEle[a].OpenUIName);
        }
    }

}
