/*
 * Lists family members four per page in a UIGrid. OnShow, page changes and ms_infochanged each
 * request the slice that starts at mCurPageIndex*4. When ms_infoarrived is set, FixedUpdate first
 * updates the player's own post from the list. It then builds one row per member from lineTemplate
 * and gives each row's TongUIOperation the target and the player's permission. Finally it sets the
 * page count and deletes rows numbered from ms_MaxNum upward.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;

public class pageFamilyMember : UIPage
{
  private const int CountPerPage = 4;

  public MobUITauch mTouch;

  public static List<FamilyMemberInfo> ms_infoList = null;
  public UIGrid mListGrid;

  public static int ms_MaxNum = 0;
  public static bool ms_infoarrived = false;
  public static bool ms_infochanged = false;

  public static int ms_beginIndex = 0;

  public TongUIMemberInfo lineTemplate;
  public TongUIOperation operateUI;


  //当前的页数
  private int mCurPageIndex = 0;

  void Start()
  {
    mListGrid.AutoHideUnVisible = true;
    mTouch.AutoHideUnVisible = true;
  }


  void OnEnable()
  {
    // The template row stays inactive, so only its copies show.
    lineTemplate.gameObject.SetActiveRecursively(false);
  }

  void FixedUpdate()
  {
    if (ms_infoarrived)
    {
      // Starts from the stored post. If the player appears in this slice, their row's post wins
      // and is written back to pageFamilyInfo.ms_info.
      FamilyMemberPost pt = FamilyMemberPost.FMP_Normal;
      pt = pageFamilyInfo.ms_info.mSelfPost;
      foreach (FamilyMemberInfo info in ms_infoList)
      {
        if (info.mPlayerName == GameClient.Instance.MyPlayer.mName)
        {
          pt = info.mPost;
          pageFamilyInfo.ms_info.mSelfPost = pt;
          break;
        }
      }

      ms_infoarrived = false;
      ms_infochanged = false;

      // Rows are built only when the reply starts at the current page, so a reply for a page
      // already left is dropped.
      if (ms_beginIndex == mCurPageIndex * CountPerPage)
      {
        //当前页开始的index
        for (int i = 0; i < ms_infoList.Count && ms_beginIndex + i < ms_MaxNum; i++)
        {
          // Rows are named by absolute index, so page 2 gives rows named 8-11.
          GameObject lineobj = mListGrid.AddChildFromTemplate(lineTemplate.gameObject, (ms_beginIndex + i).ToString(), false);
          lineobj.transform.FindChild("memberline").GetComponent<UILabel>().text = ms_infoList[i].ToString();
          TongUIOperation operateControler =
            lineobj.transform.FindChild("operate").FindChild("operateUI").GetComponent<TongUIOperation>();
          if (operateControler)
          {
            int permission = FamilyPermissionConvertor.permissionFromPost(pageFamilyInfo.ms_info.mSelfPost);
            operateControler.targetPlayerName = ms_infoList[i].mPlayerName;
			operateControler.targetPosition = ms_infoList[i].mPost;
            operateControler.myPosition = pt;
            operateControler.SetOperation(permission);
          }
        }
        mListGrid.Reposition();
        mListGrid.UpdateVisibleGameObject(mTouch.GetComponent<UIPanel>());
        // Rounds up: 9 members give (9+3)/4 = 3 pages.
        int pages = (ms_MaxNum + CountPerPage - 1) / CountPerPage;
        mTouch.PageCount = pages;
		mTouch.CurPage = mCurPageIndex;
      }

      // Deletes the rows named ms_MaxNum, ms_MaxNum+1 and onward until a name is not found. This
      // removes rows left over from a longer list.
      for (int i = ms_MaxNum; ; ++i)
      {
        if (mListGrid.DelChildrenWithName(i.ToString()) == false)
        {
          break;
        }
      }
    }
    if (ms_infochanged)
    {
      GameClient.Instance.getFamilyMemberList(mCurPageIndex * CountPerPage);
      ms_infochanged = false;
    }
  }

  public override void OnShow()
  {
    base.OnShow();
    GameClient.Instance.getFamilyMemberList(mCurPageIndex * CountPerPage);
  }

  public override void OnHide()
  {
    base.OnHide();
  }

  void OnPageChanged()
  {
    // Drops any pending reply. A new slice is requested only when CurPage is valid and differs
    // from the current page.
    ms_infoarrived = false;
    if (mTouch.CurPage >= 0 &&
      mTouch.CurPage != mCurPageIndex)
    {
      mCurPageIndex = mTouch.CurPage;
      GameClient.Instance.getFamilyMemberList(mCurPageIndex * CountPerPage);
    }

  }

  //MemberMessage
  void OnGetChildrenMessage(GameObject obj)
  {
    switch (obj.name)
    {
      case "bg":
        break;
      default:
        break;
    }
  }
}
