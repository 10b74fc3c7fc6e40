using System;
using System.Collections.Generic;

namespace ObneTra
{
    // 提示窗口的显示内容
    public class TUINoticeParam
    {
        public string noticetxt = string.Empty;
        public string btnName = string.Empty;
        // An atlas bundle path, or item codes "type_id[;type_id]" (see MobNoticeUI).
        public string atlasname = string.Empty;
        public string spritename = string.Empty;
        public string openUiName = string.Empty;
        public int autoUse;         // 1 = use or equip the items, 2 = show this notice alone
    }

    public class TUINoticeInfo
    {
        public TUINotice.enNoticeReason etype;
        // Task id, player level, or item type for enr_any_item.
        public int taskIdOrLevel;
        // Task state, or item id for enr_any_item (-1 = any id).
        public int taskstate;
        public TUINoticeParam noticeParam = new TUINoticeParam();
    }

    /// <summary>
    /// Columns of uinotice (one header line): 0 Reason (enNoticeReason name or number) ·
    /// 1 TaskIdOrLevel · 2 TaskState · 3 NoticeTxt · 4 BtnName · 5 AtlasName · 6 SpriteName ·
    /// 7 OpenUiName · 8 AutoUse.
    /// </summary>
    public class TUINotice
    {
        public enum enNoticeReason
        {
            // 0 is also the reason of a notice built from a server message (GameClient.TasksAndActors.cs),
            // so that one shows its own atlas and sprite.
            enr_fight_failed = 0,
            enr_level_up = 1,
            enr_task_state = 2,
            enr_any_item = 3,
        }

        // Each list keeps the row order of the table.
        public Dictionary<enNoticeReason, List<TUINoticeInfo>> notice;

        public TUINotice()
        {
            notice = new Dictionary<enNoticeReason, List<TUINoticeInfo>>();
        }

        static TUINotice m_self = null;
        public static TUINotice Instance
        {
            get
            {
                if (m_self == null)
                {
                    m_self = new TUINotice();
                }
                return m_self;
            }
        }

        /// <summary>
        /// Clears earlier content first. The first line is a header; rows with fewer than nine
        /// columns are ignored, and a row with an unknown reason is skipped with a warning. Empty
        /// numeric cells read as 0.
        /// </summary>
        public void loadTable(string szText)
        {
            string[] lines = szText.Replace("\r", string.Empty).Replace("\"", string.Empty).Split('\n');
            notice.Clear();
            bool bFirst = true;
            foreach (string szLine in lines)
            {
                if (bFirst)
                {
                    bFirst = false;
                    continue;
                }
                string[] blocks = szLine.Split('\t');
                if (blocks.Length < 9)
                {
                    continue;
                }

                TUINoticeInfo info = new TUINoticeInfo();
                if (!Enum.TryParse<enNoticeReason>(blocks[0], true, out info.etype))
                {
                    Global.DebugLogWarning("wrong uinotice reason: " + szLine);
                    continue;
                }
                info.taskIdOrLevel = int.Parse(blocks[1] == string.Empty ? "0" : blocks[1]);
                info.taskstate = int.Parse(blocks[2] == string.Empty ? "0" : blocks[2]);
                info.noticeParam.noticetxt = blocks[3];
                info.noticeParam.btnName = blocks[4];
                info.noticeParam.atlasname = blocks[5];
                info.noticeParam.spritename = blocks[6];
                info.noticeParam.openUiName = blocks[7];
                info.noticeParam.autoUse = int.Parse(blocks[8] == string.Empty ? "0" : blocks[8]);

                if (!notice.ContainsKey(info.etype))
                {
                    notice[info.etype] = new List<TUINoticeInfo>();
                }
                notice[info.etype].Add(info);
            }
        }
    }
}
