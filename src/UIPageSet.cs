/*
 * Shows one page at a time from mPages and restyles the title buttons to match. Start and
 * OpenWindow both deactivate every page and then show the first one. ShowPage hides the current
 * page and calls its OnHide, then activates the new page and calls its OnShow. Each title button
 * switches between the selected and unselected sprite name, position and scale.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPageSet : UiBase
{
  public List<UIPage> mPages;
  private UIPage mCurShowPage;
  public Vector3 titleSelectedSize;
  public Vector3 titleUnSelectedSize;
  public Vector3 titleSelectedLocation;
  public Vector3 titleUnSelectedLocation;
  public string titleSelName;
  public string titleUnSelName;

  void Awake()
  {
    // Every UILabel returned from the children is given the UIManager's shared font.
    UILabel[] labels = this.gameObject.GetComponentsInChildren<UILabel>();
    foreach (UILabel l in labels)
    {
      l.font = ObneTra.UIManager.Instance.MyFont;
    }
  }

  // Use this for initialization
  void Start()
  {
    foreach (UIPage p in mPages)
    {
      p.gameObject.SetActiveRecursively(false);
    }
    if (mPages.Count > 0)
    {
      ShowPage(mPages[0]);
    }
  }

  public void OnGetChildrenMessage(GameObject obj)
  {
  }

  public override void OpenWindow()
  {
    base.OpenWindow();
    foreach (UIPage p in mPages)
    {
      p.gameObject.SetActiveRecursively(false);
    }
    if (mPages.Count > 0)
    {
      ShowPage(mPages[0]);
    }
  }

  public void ShowPage(UIPage page)
  {
    // Returns early only when the page is already current and active. An inactive current page is
    // shown again, and its OnShow runs again.
    if (page == mCurShowPage && page.gameObject.active) { return; }
    if (mCurShowPage != null)
    {
      if (mCurShowPage.btn != null)
      {
        if (mCurShowPage.btn.mSprite != null)
        {
      mCurShowPage.btn.mSprite.spriteName = titleUnSelName;
        }
      mCurShowPage.btn.transform.localPosition = titleUnSelectedLocation;
      mCurShowPage.btn.transform.localScale = titleUnSelectedSize;
      }
      mCurShowPage.gameObject.SetActiveRecursively(false);
      mCurShowPage.OnHide();
    }
    // The old page is hidden before the new one is assigned, so passing the current but inactive
    // page hides it and then shows it again.
    mCurShowPage = page;
    mCurShowPage.gameObject.SetActiveRecursively(true);
    mCurShowPage.OnShow();
    if (mCurShowPage.btn != null)
    {
        if (mCurShowPage.btn.mSprite != null)
        {
      mCurShowPage.btn.mSprite.spriteName = titleSelName;
        }
        mCurShowPage.btn.transform.localPosition = titleSelectedLocation;
        mCurShowPage.btn.transform.localScale = titleSelectedSize;
      }
    }

}
