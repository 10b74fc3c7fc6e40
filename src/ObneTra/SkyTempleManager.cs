/*
 * Holds tower state that outlives the UI window and switches scenes around a tower fight.
 * StartSkyTempleFight records the current map, closes the tower window and starts fight playback
 * with ProcessSkyTempleMsg as its callback. When that callback reports the fight's end, it reloads
 * the recorded map, restores the hidden windows and reopens the tower window. The public fields
 * carry rewards, one-shot flags and the mystery countdown that MobSkyTempleUI reads and clears.
 */
using System.Collections.Generic;
using ObneTra;

namespace ObneTra
{
    public class SkyTempleManager
    {
        public int m_nFromMapID = 0;
        public bool mbFightingInST = false;
        /// <summary>
        /// This stays at -1 until a value is stored. The tower window shows a reward box only for
        /// positive values and then sets it to 0.
        /// </summary>
        public int mSophisticate = -1;
        /// <summary>
        /// -1 means no notice is pending, and the tower window puts it back to -1 after showing the
        /// notice.
        /// </summary>
        public int mFightOverMysterious = -1;
        public List<SkyTempleItem> mItems = new List<SkyTempleItem>();
        public bool mIsRefreshed = false;
        public int mMysteriousLifeTime = 0;

        private static SkyTempleManager m_self = null;

        /// <summary>
        /// The instance is created lazily on first access. UDispose drops it, so the next access
        /// builds a fresh one with default values.
        /// </summary>
        public static SkyTempleManager Instance
        {
            get
            {
                if (m_self == null)
                {
                    m_self = new SkyTempleManager();
                }
                return m_self;
            }
        }

        public void UDispose()
        {
            m_nFromMapID = 0;
            mbFightingInST = false;
            m_self = null;
        }

        //战斗过程处理
        public void ProcessSkyTempleMsg(string msg, bool bIsFight)
        {
            // Only the Fight message is handled. On start it sets the fight flags and hides open
            // windows. On end it loads the recorded map as a city and reopens the tower window.
            if (msg == "Fight")
            {
                mbFightingInST = bIsFight;

                if (bIsFight)
                {
                    MessageBoxManager.Instance.mIsSkyTempleFightState = true;
                    MessageBoxManager.Instance.mIsArenaFightState = false;
                    UIManager.Instance.HideAllOpenedUi();
                }
                else
                {
                    MessageBoxManager.Instance.mIsSkyTempleFightState = false;

                    SceneManager.Instance.mCanReConnecting = false;
                    SceneManager.Instance.StartLoadMap(m_nFromMapID, eInitMapType.City, null);

                    UIManager.Instance.UnHideAllOpenUi();
                    UIManager.Instance.OpenUi("MobSkyTempleUI", true);
                }

                // The player object stays hidden during the fight and is shown again when it ends.
                if (GameClient.Instance.PlayerObject != null)
                {
                    GameClient.Instance.PlayerObject.SetActiveRecursively(!bIsFight);
                }

                Global.DebugLog("ProcessSkyTempleMsg ...........OK!");
            }
        }

        public void StartSkyTempleFight(FightResult result)
        {
            // A null result is ignored and leaves the window open. The map id is saved before
            // playback because the end-of-fight path loads it.
            if (result != null)
            {
                mbFightingInST = true;
                m_nFromMapID = SceneManager.Instance.CurMapID; //进战斗场景之前，需要返回的场景id
                UIManager.Instance.CloseUi("MobSkyTempleUI");

                GameClient.Instance.MyDungeon.m_FightRender.StartPlay(result, ProcessSkyTempleMsg, 10310104, eFightType.T_SkyTempleFight);
            }
        }
    }
}
