/*
 * Displays family construction data and offers donations. OnShow clears ms_infoArrived and
 * requests construct info. FixedUpdate then polls the static flags: ms_infoChanged triggers a
 * fresh request, and ms_infoArrived redraws the labels, the slider and the privilege text from
 * ms_familyConstructInfo. Donation buttons open a confirmation box whose callback parses the
 * chosen amount and calls donateFamily.
 */
using UnityEngine;
using ObneTra;

public class pageFamilyBuild : UIPage
{
  public static bool ms_infoArrived = false;
  public static bool ms_infoChanged = false;
  public static FamilyConstructInfo ms_familyConstructInfo;
  /// <summary>
  /// Contribution points per donation button, indexed 0-3 by the leading digit of the button row's
  /// name.
  /// </summary>
  public static int[] gs_offer = { 1, 10, 100, 1000 };
  public UILabel				lblMyOffer;
  public UILabel				lblCurLvl;
  public UILabel                lblRank;
  public UILabel                lblOfferToMoney;
  public UILabel				lblCurPower1;
  public UILabel				lblCurPower2;
  public UILabel				lblCurExtraMoney;
  public UISlider				expSlider;
  public MobUIClickButton		btnGetMoney;

  // Use this for initialization
  void Start()
  {

  }

  void FixedUpdate()
  {
    // Nothing is requested or drawn while the family name is empty.
    if (string.IsNullOrEmpty(pageFamilyInfo.ms_info.mFamilyName))
    {
      return;
    }
    // A change only re-requests the data. ms_infoArrived is cleared so older data is not drawn
    // before the reply, and this step ends here.
    if (ms_infoChanged)
    {
      GameClient.Instance.getFamilyConstructInfo();
      ms_infoChanged = false;
      ms_infoArrived = false;
      return;
    }
    if (ms_infoArrived)
    {
      ms_infoArrived = false;
      lblOfferToMoney.text = "当前等级：" + ms_familyConstructInfo.mMoneyToMeritorious.ToString() + "金币=1贡献度";
      // Bonuses are per ten thousand of base money. For example, base 5000 with an addition of 200
      // gives (int)(5000/10000*200) = 100. The total adds the base and both bonuses.
      int adddation = (int)(ms_familyConstructInfo.mBaseFamilyMoney / 10000.0f * ms_familyConstructInfo.mFamilyLevelAddition),
          selfaddation = (int)(ms_familyConstructInfo.mBaseFamilyMoney / 10000.0f * ms_familyConstructInfo.mSelfMeritoriousAddition),
          totaladdation = ms_familyConstructInfo.mBaseFamilyMoney + adddation + selfaddation;
      lblCurLvl.text = "当前等级："+ ms_familyConstructInfo.mLevel.ToString();
      lblRank.text = "军团排名：" + ms_familyConstructInfo.mRank.ToString();
      // The slider is experience divided by max experience as floats. For example, 30/120 = 0.25
      // is shown as 25.00% on the child named explabel.
      expSlider.sliderValue = (float)ms_familyConstructInfo.mExperience / (float)ms_familyConstructInfo.mMaxExperience;
      float perc = expSlider.sliderValue * 100;
      expSlider.transform.FindChild("explabel").GetComponent<UILabel>().text = "[ffff00]当前经验:" + ms_familyConstructInfo.mExperience.ToString() + "/" + ms_familyConstructInfo.mMaxExperience.ToString() +
                                                                              "(" + perc.ToString("f2") + "%)";
      lblMyOffer.text = "当前贡献："+ ms_familyConstructInfo.mSelfMeritorious.ToString();
      lblCurExtraMoney.text = "基础赏金：" + ms_familyConstructInfo.mBaseFamilyMoney.ToString() +
                              "\r\n军团等级加成：" + adddation.ToString() +
                              "\n贡献度加成：" + selfaddation.ToString() +
                              "\n总计：" + totaladdation.ToString();
      // The level addition is divided by 100 and shown with one decimal, so 250 becomes 2.5%.
      lblCurPower1.text = "[80f080]当前等级特权[-]\n成员上限：" + ms_familyConstructInfo.mCurMaxMemberNum.ToString() +
                         "\n赏金加成：[ffff00]" + ((double)ms_familyConstructInfo.mFamilyLevelAddition / 100).ToString("f1")+"%[-]\n";
      // A next member cap of 0 shows the max-level text.
      if (ms_familyConstructInfo.mNextMaxMemberNum == 0)
      {
        lblCurPower2.text = "已达到最高级";
      }
      else
      {
        lblCurPower2.text = "[80f080]下一等级特权[-]\n成员上限：" + ms_familyConstructInfo.mNextMaxMemberNum.ToString() +
                           "\n赏金加成：[ffff00]" + ((double)ms_familyConstructInfo.mNextFamilyLevelAddtion / 100).ToString("f1")+"%[-]\n";
      }
    }
    // This runs every step, so the collect button follows mCanGetMoney even when no new data
    // arrives.
    if (pageFamilyInfo.ms_info != null)
    {
      btnGetMoney.clickEnabled = pageFamilyInfo.ms_info.mCanGetMoney;
    }
  }

  void OnBtnOffer(bool isok, bool isel)
  {
    if (isok)
    {
      // The amount was stored as text in InOutParam when the box was opened.
      int count = int.Parse(ObneTra.MessageBoxManager.Instance.mInfo.InOutParam);
      GameClient.Instance.donateFamily(count);
    }
  }

  void OnGetChildrenMessage(GameObject obj)
  {
    switch (obj.name)
    {
    case "getMoney":
      GameClient.Instance.getFamilyMoney();
      break;
    case "btnOffer":
    {
      // The first character of the grandparent's name picks the amount. For example, a name
      // starting with 2 selects gs_offer[2] = 100 points.
      int idx = int.Parse(obj.transform.parent.parent.name.Substring(0, 1));
      sMessageBoxInfo info = new sMessageBoxInfo();
      info.btnText = "确定";
      info.anotherBtnText = "取消";

      int basecost = ms_familyConstructInfo.mMoneyToMeritorious;
      // The cost is points times mMoneyToMeritorious, so 100 points at 50 each asks for 5000 gold.
      info.text = "您确定花费[ff0000]" + (gs_offer[idx] * basecost).ToString() + "金币[-]提升[ffff00]" + gs_offer[idx].ToString() + "[-]点贡献度吗";
      info.callback = OnBtnOffer;
      info.InOutParam = gs_offer[idx].ToString();
      info.type = ObneTra.MessageBoxType.MB_BothWithoutSel;
      MessageBoxManager.Instance.MessageBox(info);
      break;
    }
    }
  }

  public override void OnShow()
  {
    base.OnShow();
    ms_infoArrived = false;
    GameClient.Instance.getFamilyConstructInfo();
  }

  public override void OnHide()
  {
    base.OnHide();
  }
}
