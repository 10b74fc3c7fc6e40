/*
 * Ties a title button to the UIPage on its message target. On awake it registers itself as that
 * page's btn, and a click asks the page's set to show that page.
 */
using UnityEngine;

public class MobPageTitleBtn : MobUIClickButton
{
  public override void OnAwake()
  {
    base.OnAwake();
    if (mSendMessageObj == null) { return; }
    UIPage page = mSendMessageObj.GetComponent<UIPage>();
    if (page != null)
    {
      page.btn = this;
    }
    else
    {
      Debug.LogWarning(this.name + " should bind with uipage");
    }
  }
  void Update()
  {
    
  }
  void OnClick()
  {
    if (mSendMessageObj == null) { return; }
    UIPage page = mSendMessageObj.GetComponent<UIPage>();
    if (page != null && page.mPageSet != null)
    {
      page.mPageSet.ShowPage(page);
    }
  }
}
