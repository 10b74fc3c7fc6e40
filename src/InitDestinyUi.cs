/*
 * Sets up a destiny panel. On wake it clears and hides all child labels and maps star numbers to
 * star objects. The only handled click is the close button, which asks UIManager to close this
 * window by its object name.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;

public class InitDestinyUi : UiBase
{
    public UISprite mNpc1;
    public UISprite mNpc2;
    public UISprite mNpc3;
    public UISprite mNpc4;
    public UISprite mNpc5;
    public UISprite mNpc6;

    public GameObject mGroups;

    public GameObject mDestinyObj;
    public GameObject mEatObj;
    public UISprite mPickupBtn;

    public UILabel mGoldLabel;
    public UILabel mSilverLabel;

    public UILabel mIBTimeLabel;
    public UISprite mIBCallBtn;

    private Dictionary<int, GameObject> mStars;


    void Awake()
    {
        mFont = UIManager.Instance.MyFont;
        UILabel[] labels = this.gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
        {
            label.font = mFont;
            label.text = string.Empty;
            label.enabled = false;
        }


        // Each sprite under mGroups must have a parent named "star" plus an integer, or int.Parse
        // throws. Example: parent "star3" gives key 3. Several sprites under one parent write the
        // same entry.
        mStars = new Dictionary<int, GameObject>();
        UISprite[] stars = mGroups.GetComponentsInChildren<UISprite>();
        foreach (UISprite star in stars)
        {
            int index = int.Parse(star.transform.parent.name.Replace("star", string.Empty));
            mStars[index] = star.transform.parent.gameObject;
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Child button clicks arrive here by object name; names other than closeBtn are ignored.
    /// </summary>
    void OnGetChildrenMessage(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }

        switch (obj.name)
        {
            case "closeBtn":
                UIManager.Instance.CloseUi(gameObject.name);
                break;
            default:
                break;
        }
    }
}
