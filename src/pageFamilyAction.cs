/*
 * Family activity page with two independent sections, a watering panel and a learning team. Each
 * section is fed through its own public static data object and its own pair of arrived and changed
 * flags. OnShow requests both and hides the row templates; Update then runs ProcessWarter and
 * ProcessLearn every frame. In each, a changed flag triggers a new request and an arrived flag
 * rebuilds that section's grid from the stored data. Clicks arrive in OnGetChildrenMessage by
 * child name and map back to data through row names, which are list indexes.
 */
using UnityEngine;
using ObneTra;

public class pageFamilyAction : UIPage {

    /// <summary>
    /// Watering state: ms_warterInfo is drawn when ms_warterInfoArrived is set, and
    /// ms_warterInfoChanged asks for a refetch.
    /// </summary>
    public static bool ms_warterInfoArrived = false;
    public static bool ms_warterInfoChanged = false;
    public static FamilyWaterInfo ms_warterInfo = null;
    public UILabel curGrow;
    public UILabel selGrow;
    public UIGrid GrowGrid;
    public GameObject GrowTemplate;
    public UILabel nextStageDesc;

    /// <summary>
    /// Learning-team state, handled the same way as the watering fields.
    /// </summary>
    public static FamilyLearnInfo ms_learnInfo;
    public static bool ms_learnInfoArrived = false;
    public static bool ms_learnInfoChanged = false;
    public GameObject LearnTemplate;
    public UIGrid GridMember;
    public MobUIClickButton btnAward;

    /// <summary>
    /// True when the local player already holds a learning-team slot. ProcessLearn sets it, and it
    /// picks the empty-slot label and the btnbook action.
    /// </summary>
    private bool mInLearnTeam = false;
    void Start()
    {
    }
    public override void OnHide()
    {
        base.OnHide();
    }

    public override void OnShow()
    {
        GameClient.Instance.getFamilyWaterInfo();
        GameClient.Instance.getFamilyLearnInfo();
        GrowTemplate.SetActiveRecursively(false);
        LearnTemplate.SetActiveRecursively(false);
        base.OnShow();
    }

    void ProcessLearn()
    {
        // A change notice refetches and clears the arrival flag, so the data now held is not
        // drawn; the new reply sets the flag again.
        if(ms_learnInfoChanged)
        {
            GameClient.Instance.getFamilyLearnInfo();
            ms_learnInfoArrived = false;
            ms_learnInfoChanged = false;
        }

        if (ms_learnInfoArrived)
        {
            // The award button is clickable only while the reply allows collecting.
            btnAward.gameObject.GetComponent<MobUIClickButton>().clickEnabled = ms_learnInfo.mCanGetAward;
            ms_learnInfoArrived = false;
            mInLearnTeam = false;
            // A helper marker is stripped from member names before comparing them with the
            // player's name.
            foreach (FamilyLearnMemberInfo f in ms_learnInfo.mMembers)
            {
                if (f.mShowName.Replace("<助>", string.Empty) == GameClient.Instance.MyPlayer.mName)
                {
                    mInLearnTeam = true;
                    break;
                }
            }

            int n = 0;
            foreach (FamilyLearnMemberInfo f in ms_learnInfo.mMembers)
            {
                // Rows are named 0, 1, 2 and so on by position, so btnbook can index mMembers
                // directly.
                GameObject item = GridMember.AddChildFromTemplate(LearnTemplate, n.ToString(), false);
                DungeonIcon dungeonIcon = item.transform.FindChild("head").GetComponent<DungeonIcon>();
                // Clears any head sprite first so that an empty slot shows no icon.
                if (dungeonIcon.icon != null)
                {
                    dungeonIcon.icon.atlas = null;
                    dungeonIcon.icon.spriteName = string.Empty;
                }

                if (!string.IsNullOrEmpty(f.mShowName))
                {
                    item.transform.FindChild("Label").GetComponent<UILabel>().text = f.mShowName;
                    item.transform.FindChild("btnbook").gameObject.active = false;
                    // The head icon key is the job number, an underscore and the gender; for
                    // example, job 3 with gender 1 gives 3_1.
                    dungeonIcon.TableID = ((int)f.mJob).ToString() + "_" + f.mGender.ToString();
                    dungeonIcon.TableType = DungeonIcon.enTableType.eet_url_job_headicon;
                }
                else
                {
                    // An empty slot shows the book button. Its label depends on whether the player
                    // is already in the team and, if not, on whether the team has finished.
                    item.transform.FindChild("btnbook").gameObject.active = true;
                    if (!mInLearnTeam)
                    {
                        if (ms_learnInfo.mHasFinished)
                        {
                            item.transform.FindChild("Label").GetComponent<UILabel>().text = "协助";
                        }
                        else
                        {
                            item.transform.FindChild("Label").GetComponent<UILabel>().text = "加入";
                        }
                    }
                    else
                    {
                        item.transform.FindChild("Label").GetComponent<UILabel>().text = "钻石召唤";
                    }
                }
                ++n;
            }
            GridMember.Reposition();
        }
        
    }
    void ProcessWarter()
    {
        if (ms_warterInfoChanged)
        {
            GameClient.Instance.getFamilyWaterInfo();
            ms_warterInfoChanged = false;
            ms_warterInfoArrived = false;
        }


        if (ms_warterInfoArrived)
        {
            ms_warterInfoArrived = false;
            string nextDescb = string.Empty;
            curGrow.text = "当前生长度：" + ms_warterInfo.mWater.ToString();
            int nColorIndex = 0;

            string szColor;
            foreach (FamilyWaterInfo.AwardInfo awardInfo in ms_warterInfo.mAwardInfo)
            {
                // mColorDict is read with keys 1, 2, 3 and so on because of the pre-increment,
                // giving one colour per award tier in order.
                szColor = UIManager.Instance.mColorDict[++nColorIndex];
                nextDescb += "成长度达到" + awardInfo.mWaterNeed.ToString() + "结出：" + szColor + awardInfo.mName + "[-]\n";
            }
            nextStageDesc.text = nextDescb;

            if (!ms_warterInfo.mHasWatered)
            {
                selGrow.text = "每日只能浇灌1次,请选择浇灌方式：";
            }
            else
            {
                selGrow.text = "[ff0000]您今日已经浇灌过了[-]";
            }

            nColorIndex = 0;
            foreach (FamilyWaterInfo.WaterInfo waterInfo in ms_warterInfo.mWaterInfo)
            {
                // mGoldMoneyNeed does double duty. A negative value means the option is locked
                // behind a VIP level equal to its absolute value, zero means free, and a positive
                // value is a diamond cost; -3 gives Vip3 and a disabled button.
                int vipLevelNeed = Mathf.Abs(waterInfo.mGoldMoneyNeed);
                // Row names are the option index padded to three digits, so 0 becomes 000; btnadd
                // parses this back to the index.
                string szName = nColorIndex.ToString();
                szName = szName.PadLeft(3, '0');
                GameObject tempObj = GrowGrid.AddChildFromTemplate(GrowTemplate, szName, false);
                szColor = UIManager.Instance.mColorDict[++nColorIndex];
                tempObj.transform.FindChild("btnname").GetComponent<UILabel>().text = szColor + waterInfo.mName + "[-]";

                if (waterInfo.mGoldMoneyNeed < 0)
                {
                    tempObj.transform.FindChild("btnadd").GetComponent<MobUIClickButton>().clickEnabled = false;
                    tempObj.transform.FindChild("desc").GetComponent<UILabel>().text =
                         "[ff0000]Vip" + vipLevelNeed.ToString() + "开启[-]\n" + szColor + "生长度+" + waterInfo.mWaterProduced.ToString() + "[-]";
                }
                else
                {
                    // Unlocked options are clickable only if the player has not watered today.
                    tempObj.transform.FindChild("btnadd").GetComponent<MobUIClickButton>().clickEnabled = ms_warterInfo.mHasWatered ? false : true;
                    if (waterInfo.mGoldMoneyNeed > 0)
                    {
                        tempObj.transform.FindChild("desc").GetComponent<UILabel>().text =
                            szColor + waterInfo.mGoldMoneyNeed.ToString() + "[FF7200]钻石[-]\n生长度+" + waterInfo.mWaterProduced.ToString() + "[-]";
                    }
                    else if (waterInfo.mGoldMoneyNeed == 0)
                    {
                        tempObj.transform.FindChild("desc").GetComponent<UILabel>().text =
                            szColor + "免费\n生长度+" + waterInfo.mWaterProduced.ToString() + "[-]";
                    }
                }
            }
            GrowGrid.Reposition();
        }
    }

    void Update()
    {
        ProcessWarter();
        ProcessLearn();
    }

    void OnGetChildrenMessage(GameObject obj)
    {
        switch (obj.name)
        {
            //need gold vip
            case "btnadd":
                {
                    // Sends the chosen option's mGoldMoneyNeed, looked up by the index parsed from
                    // the row name.
                    int waterLevel =  int.Parse(obj.transform.parent.name);
                    GameClient.Instance.familyWater(ms_warterInfo.mWaterInfo[waterLevel].mGoldMoneyNeed);
                }
                break;
            
            case "btnbook":
                {
                    int nChooseIndex = int.Parse(obj.transform.parent.name);
                    // Only empty slots react. Outside the team, the player joins that slot
                    // directly; inside it, a paid confirmation is shown, with the slot index
                    // stored as text in InOutParam for CallBackGold.
                    if(string.IsNullOrEmpty(ms_learnInfo.mMembers[nChooseIndex].mShowName))
                    {
                        if (!mInLearnTeam)
                        {
                            GameClient.Instance.familyLearn(nChooseIndex, false, false);
                        }
                        else if (mInLearnTeam == true)
                        {
                            sMessageBoxInfo msgBoxInfo = new sMessageBoxInfo();
                            msgBoxInfo.btnText = "确定";
                            msgBoxInfo.anotherBtnText = "取消";
                            msgBoxInfo.text = "您确定花费[ffff00]50钻石[-]召唤一个队友吗";
                            msgBoxInfo.callback = CallBackGold;
                            msgBoxInfo.type = MessageBoxType.MB_BothWithoutSel;
                            msgBoxInfo.InOutParam = nChooseIndex.ToString();
                            MessageBoxManager.Instance.MessageBox(msgBoxInfo);
                        }
                    }
                }
                break;

            // Award collection reuses familyLearn with index 0 and the last flag set.
            case "btnaward":
                GameClient.Instance.familyLearn(0, false, true);
                break;

            case "btnoffer":
                // Sets MobFamilyOffer's static open flag before asking GameClient to open the
                // offer UI.
                MobFamilyOffer.mOpenOfferUI = true;
                GameClient.Instance.OpenFamilyOffer();
                break;
        }
    }

    void CallBackGold(bool ok, bool sel)
    {
        if (ok)
        {
            // Parses the slot index back from InOutParam and sends the request with the second
            // flag set.
            GameClient.Instance.familyLearn(int.Parse(MessageBoxManager.Instance.mInfo.InOutParam), true, false);
        }
    }
}
