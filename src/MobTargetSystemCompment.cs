using UnityEngine;

/// <summary>
/// Holds references to the parts of one goal panel.
/// </summary>
public class MobTargetSystemCompment : MonoBehaviour
{
    /// 所有文字
    public GameObject mTexts;
    /// 所有奖励
    public GameObject mAwards;
    /// 领取按钮
    public GameObject mBtn;
    /// 奖励图标1
    public GameObject mIcon1;
    /// 奖励图标2
    public GameObject mIcon2;
    /// 奖励图标3
    public GameObject mIcon3;
    /// 目标标题
    public UILabel mTitle;
    /// 标记
    public UISprite mMark;
    /// 目标
    public GameObject mTarget;
    /// 裁剪图
    public GameObject mClip;
}
