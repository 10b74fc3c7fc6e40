/*
 * Base page of a UIPageSet: it holds the owning set and the title button, plus OnShow/OnHide hooks
 * for subclasses.
 */
using UnityEngine;
using ObneTra;

public class UIPage : MonoBehaviour
{
  public UIPageSet mPageSet;

  private MobPageTitleBtn mButton;
  public MobPageTitleBtn btn { set { mButton = value; } get { return mButton; } }

  void Start()
  {
  }
  //SETACTIVERECURSIVE的时候不会调用awake和start
  public virtual void OnShow()
  {
  }

  public virtual void OnHide()
  {
  }
}
