/*
 * Drives an animated role creation screen: background clouds scroll in Update, job buttons swap
 * the job art and replay the role move tween, and gender buttons play a boy or girl animation
 * while swapping the two portraits' depths. The role tween runs in two halves through
 * moveOutFinished, alternated by mMoveOut. When the out half finishes, it reloads the sprites and
 * reverses the tween to bring the role back in. When the in half finishes, it restores the tween
 * for the next out move and re-enables every job button.
 */
using UnityEngine;
using System;


public class CreateRole_MY : MonoBehaviour
{
    public UILabel mLabelName;
    public GameObject mRoleBoy;
    public GameObject mRoleGril;
    public UILabel mLableDesc;      //描述职业
    public UISprite mJobIcon;
    public UISprite mJobNameIcon;
    public UISprite mboy;
    public UISprite mgirl;
    public GameObject mMoveRole;
    int mCurGender = 0;            // 0表示男，1表示女
    
    public GameObject mJobBtns;
    bool mMoveOut = true;       //移动方向，true表示是出去，false表示进来
    Vector3 mOutPos;            //出去的目标位置
    int mCurJob = 2;
    
    public GameObject[] mCloads;
    public float fSpeed = 40;   //云移动速度
    public XffectComponent mEffect;

    void Start()
    {
    }

    void Update()
    {
        //背景云动画
        for (int i = 0; i < mCloads.Length; i++)
        {
            float offx = mCloads[i].transform.localPosition.x - Time.deltaTime * fSpeed;
            // A cloud that passes the left edge by half its width wraps to the right; with
            // Screen.width 1280 and scale x 320, it jumps from below -800 to 800.
            if(offx < -(Screen.width + mCloads[i].transform.localScale.x)/2)
            {
                offx = (Screen.width + mCloads[i].transform.localScale.x)/2;
            }  
            mCloads[i].transform.localPosition = new Vector3(offx, mCloads[i].transform.localPosition.y, mCloads[i].transform.localPosition.z);
        }
    }

    //select gender animation
    #region gender tween
    void SelectGender(int gender)
    {
        if(gender == mCurGender)
        {
            return;
        }

        mCurGender = gender;
        if(gender == 1)
        {
            mboy.depth--;
            mgirl.depth++;
            mMoveRole.GetComponent<Animation>().Play("anigirl");
        }
        else
        {
            mboy.depth++;
            mgirl.depth--;
            mMoveRole.GetComponent<Animation>().Play("aniboy");
        }

        // Only the portrait that is not selected stays clickable, so the current gender cannot be
        // pressed again.
        mboy.GetComponent<MobUIClickButton>().clickEnabled = (mCurGender == 1);
		mgirl.GetComponent<MobUIClickButton>().clickEnabled = (mCurGender == 0);
    }

    #endregion

    #region job button click event
    void OnGetChildrenMessage(GameObject obj)
    {
        if (obj.name.StartsWith("job"))
        {
            // The job id is the number after "job", so job3 gives 3; int.Parse throws if the
            // suffix is not numeric.
            mCurJob = int.Parse(obj.name.Substring(3));
            mEffect.Active();
            mEffect.Reset();
            mJobIcon.spriteName = "jobicon" + mCurJob.ToString();
            mJobNameIcon.spriteName = "jobname" + mCurJob.ToString();
            // Portrait sprites are named by job id and then a gender digit, e.g. 30 and 31 for job
            // 3.
            mboy.spriteName = mCurJob.ToString() + "0";
            mgirl.spriteName = mCurJob.ToString() + "1";
            mboy.MakePixelPerfect();
            mgirl.MakePixelPerfect();

            UITweener tweener = mMoveRole.GetComponent<UITweener>();
            tweener.Reset();
            tweener.Play(true);
        }
        else
        {
            switch (obj.name)
            {
                case "btnLogin":
                    {
                        break;
                    }
                case "boy":
                    {
                        SelectGender(0);
                        break;
                    }
                case "girl":
                    {
                        SelectGender(1);
                        break;
                    }
            }
        }
    }
    #endregion

    #region 角色移动  done
    void moveOutFinished(UITweener obj)
    {
        if (mMoveOut)
        {
            mJobIcon.spriteName = "jobicon" + mCurJob.ToString();
            mJobNameIcon.spriteName = "jobname" + mCurJob.ToString();
            mboy.spriteName = mCurJob.ToString() + "0";
            mgirl.spriteName = mCurJob.ToString() + "1";
            mboy.MakePixelPerfect();
            mgirl.MakePixelPerfect();

            TweenPosition tp = mMoveRole.GetComponent<TweenPosition>();
            // Saves the off-screen target. After the swap, both from and to hold the old start,
            // and from then moves one screen width left, so the role slides back in to its resting
            // place.
            mOutPos = tp.to;
            tp.to = tp.from; tp.from = tp.to;
            tp.from.x -= Screen.width;
            tp.Reset();
            tp.Play(true);
            mMoveOut = false;
        }
        else
        {
            //等移动完成后，开启按钮event
            TweenPosition tp = mMoveRole.GetComponent<TweenPosition>();
            // Resets the tween to run from the resting place to the saved out position for the
            // next job change.
            tp.from = tp.to; tp.to = mOutPos;
            mMoveOut = true;
            MobUIClickButton[] btns = mJobBtns.GetComponentsInChildren<MobUIClickButton>();
            foreach (MobUIClickButton btn in btns)
            {
                btn.clickEnabled = true;
            }
        }
    }
    #endregion

    void aniChangeDepth(int tp)
    {
        if (tp == 0)
        {
            // Depths change relative to their current values, so each call shifts the pair by one
            // step.
            mboy.depth++;
            mgirl.depth--;
        }
        else
        {
            mboy.depth--;
            mgirl.depth++;
        }      
    }

 }
