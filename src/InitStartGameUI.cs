/*
 * Drives a loading screen in which a fill sprite and a percentage label advance with elapsed time
 * toward a duration chosen per device type. Nothing advances until EndDownload is called, because
 * Update returns before touching the bar while mStart is false. Awake switches Road and its
 * children on, and HideWalkingBar shows or hides SprObj.
 */
using ObneTra;
using UnityEngine;

public class InitStartGameUI : MonoBehaviour
{
    public UIFilledSprite LoadingSpr;
    public GameObject Road;
    public GameObject MoveObj;
    public GameObject SprObj;
    public UILabel mPercentageLabel;
    private int state = 0;

    public float mMidSpeed = 1.0f;
    public float mFrontSpeed = 2.0f;

    private float FlashNpc_X_Start = -600f;
    public float FlashNpc_X_End = 530f;
    public float mFlash_Npc_OffsetY = 1.0f;

    private bool bFlash_Npc_Up = true;

    private bool mStart = false;
    private GameObject mMid = null;
    private GameObject mFront = null;
    private float mFlash_Npc_AddednY = 0;
    /// <summary>
    /// InitAndStart overwrites this with the per-device value before Update ever reads it.
    /// </summary>
    private float mTotalLoadingTime = 20f;
    private float mStartTime = 0.0f;
    private GameObject Flash_Npc = null;
    private UISpriteAnimation mFlash_Npc_Animation = null;

    private float startPos = -400;
    private float endPos = 800;
    private Vector3 movePos = new Vector3(0, -400, 0);

    private string[] randString = { "正在更新 请等待…", "更新完毕 正在进入游戏", "正在载入美术资源", "正在读取服务器列表" };

    private InitGame m_init;
    void Awake()
    {
        Road.SetActiveRecursively(true);
    }
    
    void Start()
    {
        float bgWidth;
        float bgHeight;
        if (Global.screenWidth/Global.screenHeight < 0.75f)
        {
            bgHeight = Global.screenHeight;
            bgWidth = bgHeight * 4 / 3;
        }
        else
        {
            bgWidth = Global.screenWidth;
            bgHeight = bgWidth * 0.75f;
        }
    }

    /// <summary>
    /// Starts the bar. Calling it again restarts the timing from the current time, because
    /// mStartTime is reset.
    /// </summary>
    public void EndDownload()
    {
        
        InitAndStart();
    }

    private void InitAndStart()
    {
        mStart = true;
        mStartTime = Time.time;
        mTotalLoadingTime = GetDeviceLoadingTime();
    }

    /// <summary>
    /// Android always gets 12 seconds. Other platforms get 8 when GameClient reports a non-mobile
    /// client and 25 otherwise. The int result widens into the float field.
    /// </summary>
    private int GetDeviceLoadingTime()
    {
        int bas = 25;
        if (Global.IsAndroid)
        {
            bas = 12;
            return bas;
        }

        if (!GameClient.Instance.isMob)
        {
            bas = 8;
        }
        return bas;
    }

    public void HideWalkingBar(bool hide)
    {
        SprObj.SetActiveRecursively(!hide);
    }

    public void SetValue(float val)
    {
    }

    void Update()
    {

        #region 移动背景
        if (mMid != null && mFront != null)
        {
            float DesScreenWidth = 1024;
            
            if (Application.platform == RuntimePlatform.Android)
            {
                DesScreenWidth = Global.oldscreenWidth;
            }

            foreach (UISprite f in mFront.GetComponentsInChildren<UISprite>())
            {
                Vector3 pos = f.gameObject.transform.localPosition;
                pos = new Vector3(pos.x - mFrontSpeed * Time.deltaTime, pos.y, pos.z);
                if (pos.x < -DesScreenWidth)
                {
                    pos = new Vector3(pos.x + DesScreenWidth * 2, pos.y, pos.z);
                }
                f.gameObject.transform.localPosition = pos;
            }

            foreach (UISprite f in mMid.GetComponentsInChildren<UISprite>())
            {
                Vector3 pos = f.gameObject.transform.localPosition;
                pos = new Vector3(pos.x - mMidSpeed * Time.deltaTime, pos.y, pos.z);
                if (pos.x < -DesScreenWidth)
                {
                    pos = new Vector3(pos.x + DesScreenWidth * 2, pos.y, pos.z);
                }
                f.gameObject.transform.localPosition = pos;
            }
        }
        #endregion

        // Everything below waits for EndDownload to set mStart.
        if (!mStart)
        {
            return;
        }

        // This is the elapsed fraction of the full duration, clamped to 1.
        float progress = (Time.time - mStartTime) / mTotalLoadingTime;

        if (progress > 1f)
            progress = 1f;
        
        float moveTo = startPos + progress * (endPos - startPos);
        
        movePos.y = moveTo;

        // The bar divides by a duration 3 seconds shorter, so it fills before the full time runs
        // out. With Android's 12 seconds it reaches 1 at 9 seconds and reads 0.5 at 4.5 seconds.
        // Every value from GetDeviceLoadingTime exceeds 3, so the divisor stays positive.
        float upSize = (Time.time - mStartTime) / (mTotalLoadingTime-3);
        if (upSize > 1.0f)
        {
            upSize = 1.0f;
        }
        
        
        LoadingSpr.fillAmount = upSize;
        // The cast truncates, so 0.999 shows as 99%. 100% appears only once upSize has been
        // clamped to 1.
        int progressInt = (int)(upSize * 100);
        mPercentageLabel.text = progressInt + "%";
    }
}
