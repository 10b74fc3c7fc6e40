/*
 * Lazily created singleton that holds the data several UI windows read and opens those windows
 * through UIManager. Scrolling messages queue in mHorseLampList, which readers get with
 * GetHorseLampList and pop with RemoveHorseLampText. Message boxes queue in mMessageBoxInfoList,
 * with mInfo holding the entry currently shown. The other methods close their window, store their
 * data in public fields and then reopen it.
 */
using System.Collections.Generic;
namespace ObneTra
{
	//信息提示管理类
	public class MessageBoxManager
	{
		private static MessageBoxManager m_self = null;
	    public sMessageBoxInfo mInfo;
	    public List<sMessageBoxInfo> mMessageBoxInfoList = new List<sMessageBoxInfo>();
	    private List<string> mHorseLampList = new List<string>();

	    public static MessageBoxManager Instance
        {
            get
            {
                if (m_self == null)
                {
                    m_self = new MessageBoxManager();
                }
                return m_self;
            }
        }
	 
	    public void ShowHorseLamp(string text)
	    {
            ShowHorseLamp(text, true);
	    }

        /// <summary>
        /// When back is true the text is appended, and when it is false it goes to the front to be
        /// shown next; while the create-role window is visible the text is dropped and no window is
        /// opened.
        /// </summary>
        public void ShowHorseLamp(string text,bool back)
        {
            if (UIManager.Instance.isVisible(UIManager.CreateRole_Name))//如果是创建角色界面
            {
                return;
            }
            else
            {
                if (back)
                {
                    mHorseLampList.Add(text);
                }
                else
                {
                    mHorseLampList.Insert(0, text);
                }
                
            }
            if (!UIManager.Instance.isVisible("MobMessageHorseLampUI"))
            {
                UIManager.Instance.OpenUi("MobMessageHorseLampUI", true);
            }
        }

        /// <summary>
        /// Pops the head; the list must not be empty, or RemoveAt throws.
        /// </summary>
        public void RemoveHorseLampText()
        {
            mHorseLampList.RemoveAt(0);
        }

        /// <summary>
        /// Returns the live list, so callers see and change the same queue.
        /// </summary>
        public List<string> GetHorseLampList()
        {
            return mHorseLampList;
        }

	    /// <summary>
	    /// The first queued box is shown at once. Later boxes wait unless the box window is no
	    /// longer visible, in which case the list head is shown again. Entries are not removed
	    /// here.
	    /// </summary>
	    public void MessageBox(sMessageBoxInfo info)
	    {
            mMessageBoxInfoList.Add(info);
            if (mMessageBoxInfoList.Count == 1)
            {
                mInfo = info;

                UIManager.Instance.OpenUi("MobMessageBoxUI", false);
            }
            else if (!UIManager.Instance.isVisible("MobMessageBoxUI"))
            {
                mInfo = mMessageBoxInfoList[0];

                UIManager.Instance.OpenUi("MobMessageBoxUI", false);
            }
            
	    }

		/// <summary>
		/// The input box takes its info directly and bypasses the message box queue.
		/// </summary>
		public void MessageBoxInput(sMessageBoxInfo info)
		{
			UIManager.Instance.CloseUi("MobTongUIAlterAnnounce");
			mInfo = info;
			UIManager.Instance.OpenUi("MobTongUIAlterAnnounce", true);
		}

	    public string mMessageLabelText = string.Empty;
	    public bool mMessageLabelCritical = false;

	    public void MessageLabel(string sztext)
	    {
            UIManager.Instance.CloseUi("MobMessageLabelUI");
		    mMessageLabelText = sztext;
            UIManager.Instance.OpenUi("MobMessageLabelUI", true);
	    }

	    public DungeonResult mDungeonRes;
	    public InitFightOverUi mFightOverUi;
	    public InitMobDungeonReward mDungeonRewardUi;

	    public bool mIsLastFight = false;

        #region 单元战斗结果
	    public bool mShowFightResult = false;
	    public bool mShowedFightResult = false;
	    public InitFightResultUI mFightResultUi;
	    public DungeonFightResult mDungeonFightResult;
        #endregion
        #region 演武场
	    public bool mIsArenaFightState;
        #endregion

        #region 上古神殿
	    public bool mIsSkyTempleFightState = false;
        #endregion


	    #region 藏宝屉
	    public List<sCarteBtnInfo> mCarteList;
        public int mCartePlayerIndex = 0;
        public string mCartePlayerName = "";

        public void CarteBtns(int index, string name, List<sCarteBtnInfo> lists)
        {
            UIManager.Instance.CloseUi("CarteUI");
            mCartePlayerIndex = index;
            mCartePlayerName = name;

            mCarteList = lists;
            UIManager.Instance.OpenUi("CarteUI", true);
        }

	    #endregion

	}
}
