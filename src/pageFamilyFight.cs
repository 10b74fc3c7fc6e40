/*
 * Drives the family fight page through text protocol messages named C2S_FamilyFight. OnShow sends
 * GetUiInfo, and FixedUpdate re-sends it every 3 seconds. Each step FixedUpdate also consumes
 * static fields (ms_infoArrived with ms_data, bOver, getmoney and getcredit; ms_msgOk with
 * m_needGold; ms_topList with m_TopInfo). With them it refreshes the boss, round and Jx labels,
 * opens a confirmation box, or shows the top list. Buttons send getJx/getJx10, enter, getreward or
 * getTop, and a confirmed box sends jx or jx10 according to m_count.
 */
using UnityEngine;
using ObneTra;

public class pageFamilyFight : UIPage
{
  public static bool ms_infoArrived = false;
  public static ObneTra.FamilyFightData ms_data;
  public static bool ms_msgOk = false;
  public static int m_needGold = 0;
  public static bool ms_topList = false;
  public static string m_TopInfo = string.Empty;
  public UILabel mlabBossName;
  public UILabel mlabNextBossName;
  public UILabel mlabReward;
  public UILabel mlabLun;
  public UILabel mlabJx;
  public UILabel mlabCurReward;

  public UILabel mlabContent;

  public GameObject mBtnFST;
  public GameObject mBtnJx;
  public GameObject mBtnJx10;

  public GameObject mLstKuang;
  public DungeonIcon mIcon;

  /// <summary>
  /// Time of the last GetUiInfo request. OnShow resets it, so the 3-second refresh counts from
  /// showing.
  /// </summary>
  public float mUpdateTime = 0;
  public static bool bOver = false;
  public static int getmoney = 0;
  public static int getcredit = 0;

  private int m_count;
  // Use this for initialization
  void Start()
  {
    
  }

  public override void OnShow()
  {
    UpdateInfo();
    // The top-list frame starts hidden each time the page is shown.
    mLstKuang.SetActiveRecursively(false);
    mUpdateTime = Time.time;
  }

  private void UpdateInfo()
  {
    TextProtocol val = new TextProtocol("C2S_FamilyFight");
    val.push("GetUiInfo");
    GameClient.Instance.sendTextProtocol(val);
  }
  void FixedUpdate()
  {
    // Uses game time, so the request repeats about every 3 seconds while FixedUpdate runs.
    if (Time.time - mUpdateTime > 3)
    {
      mUpdateTime = Time.time;
      UpdateInfo();
    }
    if (ms_infoArrived)
    {
      ms_infoArrived = false;
      mlabCurReward.text = "金币：" + getmoney.ToString() + " 声望：" + getcredit.ToString();
      bool bCanJx, bFST;
      // When bOver is set, placeholders are shown and all three action buttons are hidden.
      if (bOver)
      {
        mlabBossName.text = "无";
        mlabNextBossName.text = "无";
        mlabReward.text = "无";
        mlabLun.text = "完成";
        mlabJx.text = "无";
        bCanJx = false;
        bFST = false;
      }
      else
      {
        string str = "[aa5500]";
        mlabBossName.text = str+ObneTra.EnemyTable.Instance.mEnemies[ms_data.bossid].mName;
        if (ms_data.nextbossid == 0)
        {
          mlabNextBossName.text = "无";
        }
        else
        {
          mlabNextBossName.text = ObneTra.EnemyTable.Instance.mEnemies[ms_data.nextbossid].mName;
        }
        mlabReward.text = "金币：" + ms_data.money.ToString() + " 声望：" + ms_data.credit.ToString();
        mlabLun.text = ms_data.curlvl.ToString() + "/" + ms_data.maxlvl.ToString();
        mlabJx.text = ms_data.curJx.ToString() + "/" + ms_data.maxJx.ToString();
        // Both Jx buttons show while curJx is below maxJx. Otherwise only mBtnFST shows; for
        // example, 3/3 swaps them.
        bCanJx = ms_data.curJx >= ms_data.maxJx ? false : true;
        bFST = !bCanJx;
        // The icon uses the fifth entry of the boss's mRoles as both its DungeonID and its
        // TableID.
        int id = ObneTra.EnemyTable.Instance.mEnemies[ms_data.bossid].mRoles[4];
        mIcon.DungeonID = id;
        mIcon.TableID = id.ToString();
        mIcon.mAdjustSize = false;
        mIcon.TableType = DungeonIcon.enTableType.ett_formationheadicon;
      }
      mBtnFST.SetActiveRecursively(bFST);
      mBtnJx.SetActiveRecursively(bCanJx);
      mBtnJx10.SetActiveRecursively(bCanJx);
    }

    if (ms_msgOk)
    {
      ms_msgOk = false;
      ObneTra.sMessageBoxInfo val = new ObneTra.sMessageBoxInfo();
      // An m_needGold of zero or less picks the free daily text; otherwise the text quotes the
      // cost.
      if (m_needGold <= 0)
      {
        val.text = "每天可以免费祭血一次，是否确定祭血？";
      } else {
        val.text = "是否确定花费"+m_needGold.ToString()+"钻石进行祭血？";
      }
      val.type = ObneTra.MessageBoxType.MB_BothWithoutSel;
      val.callback = ProcessBoxCallBack;
      ObneTra.MessageBoxManager.Instance.MessageBox(val);
    }

    if (ms_topList)
    {
      ms_topList = false;
      mLstKuang.SetActiveRecursively(true);
      mlabContent.text = m_TopInfo;
    }
  }

  private void ProcessBoxCallBack(bool IsClickOk, bool isSelect)
  {
    if (IsClickOk)
    {
      string val = string.Empty;
      // m_count holds the button last pressed: 1 sends jx, and any other value sends jx10.
      if (m_count == 1)
      {
        val = "jx";
      }
      else
      {
        val = "jx10";
      }
      SendJx(val);
    }
  }

  private void GetJx(string val)
  {
    // Needs MyAccount level 35. Below that, a message label is shown and nothing is sent.
    if (GameClient.Instance.MyAccount.mLevel < 35)
    {
      MessageBoxManager.Instance.MessageLabel("对不起，此操作需要35级。");
    }
    else
    {
      TextProtocol val2 = new TextProtocol("C2S_FamilyFight");
      val2.push(val);
      GameClient.Instance.sendTextProtocol(val2);
    }
  }

  private void SendJx(string val)
  {
    TextProtocol val2 = new TextProtocol("C2S_FamilyFight");
    val2.push(val);
    GameClient.Instance.sendTextProtocol(val2);
  }

  private void enterBossMap()
  {
    // Entering is refused while the player is in a dungeon.
    if (GameClient.Instance.MyDungeon.IsDungeon)
    {
      MessageBoxManager.Instance.MessageLabel("对不起，您当前在副本当中。");
    }
    else
    {
      TextProtocol val = new TextProtocol("C2S_FamilyFight");
      val.push("enter");
      GameClient.Instance.sendTextProtocol(val);
    }
  }
  private void getreward()
  {
     TextProtocol val = new TextProtocol("C2S_FamilyFight");
      val.push("getreward");
      GameClient.Instance.sendTextProtocol(val);
  }

  void OnGetChildrenMessage(GameObject obj)
  {
    switch (obj.name)
    {
      case "jxbtn":
        GetJx("getJx");
        // m_count is set whether or not GetJx passed its level check.
        m_count = 1;
        break;
      case "jxbtn10":
        GetJx("getJx10");
        m_count = 10;
        break;
      case "zhaohuan":
        enterBossMap();
        break;
      case "getreward":
        getreward();
        break;
      case "jxTop":
        SendJx("getTop");
        // The list is cleared now, and the frame appears once FixedUpdate handles ms_topList.
        mlabContent.text = string.Empty;
        break;
      case "btnExit":
        mLstKuang.SetActiveRecursively(false);
        break;
    }
  }
}
