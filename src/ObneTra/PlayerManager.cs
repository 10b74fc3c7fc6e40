/*
 * Decodes the player record with its roles, and bag records, from a server buffer, and prepares
 * model downloads for roles. Player's constructor reads fixed fields, then one Role for each role
 * counted, then creates a RoleRes. InitRoles asks that RoleRes for one download request per role,
 * marks every returned name as not to be unloaded, and hands the list back. Bag reads a typed list
 * of items keyed by slot position.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
namespace ObneTra
{
    public class PlayerBase
    {
        public int mIndex;
        public string mName;
        public PlayerBase()
        {
        }
       
        public override string ToString()
        {
            return mName;
        }
    }

    public class Player
    {
        //====== 玩家基本属性
        public string mName;
        public string mFamilyName;
        public int mGender;

        public int mRanking;
        public int mFansNum;
        public int mCredit;
        public int mMaxRoleNum;
        public int mRoleNum;
        public List<Role> mRoles;
        Formation mFormation;
		public UnityEngine.Object m_objPerson = null;
		public RoleRes m_RoleRes;
		
        public Player(byte[] data, ref int offset)
        {
            // The name is a fixed 64-byte UTF-8 field padded with zero bytes, which are stripped.
            // offset always moves 64 bytes, whatever the name's length.
            mName = System.Text.Encoding.UTF8.GetString(data, offset, 64).Replace("\0", string.Empty);
            offset += 64;
            mFamilyName = System.Text.Encoding.UTF8.GetString(data, offset, 64).Replace("\0", string.Empty);
            offset += 64;
            mGender = data[offset]; offset += 1;
            mRanking = BitConverter.ToInt32(data, offset); offset += 4;
            mFansNum = BitConverter.ToInt32(data, offset); offset += 4;
            mCredit = BitConverter.ToInt32(data, offset); offset += 4;
            // Both counts are single bytes, so this format holds at most 255 roles. mRoleNum sets
            // how many Role records are read next.
            mMaxRoleNum = data[offset]; offset += 1;
            mRoleNum = data[offset]; offset += 1;

            mRoles = new List<Role>();
            for (int i = 0; i < mRoleNum; i++)
            {
                Role role = new Role(data, ref offset);
                mRoles.Add(role);
            }
            
            InitPlayerRes();
			
			m_RoleRes = new RoleRes();
		}

		public Formation CurFormation
		{
			set
			{
				mFormation = value;
			}
			get
			{
				return mFormation;
			}
		}

		public UnityEngine.Object GetPlayerRes()
		{
			return m_objPerson;
		}

		public void InitPlayerRes()
		{
		}
		
		/// <summary>
		/// Keeps the previous model when the download gives no object, because a null result
		/// returns early.
		/// </summary>
		public void ProcessDownLoaded_Player(String name, UnityEngine.Object obj, eDownloadResType type, byte byDownloadState)
		{
			Global.DebugLog(name);
			if (obj == null)
			{
				return;
			}
			
			m_objPerson = obj;
		}
		
		public void ProcessDownLoaded(String name, UnityEngine.Object obj, eDownloadResType type, byte byDownloadState)
		{
			Global.DebugLog(name);
			if (obj == null)
			{
				return;
			}
		}
		
		//=============================================
		//加载角色相关资源
		public List<sDownloadInfo> InitRoles()
		{
			//存放不可卸载的列表
			List<String> lstIngoreUnLoad = new List<String>();
			// Roles without a model path are skipped. The collected names replace the download
			// manager's no-unload list through RebuildNoUnloadList. The requests are only
			// returned; nothing is downloaded here.
			List<sDownloadInfo> reslist = new List<sDownloadInfo>();
			foreach (var item in mRoles)
			{
				sDownloadInfo info = m_RoleRes.InitRole(item.mRoleID);
				if (info != null)
				{
					lstIngoreUnLoad.Add(info.name);
					reslist.Add(info);
				}
			}

			DownloadManager.Instance.RebuildNoUnloadList(lstIngoreUnLoad);
            return reslist;
		}
    }

    public class Bag
    {
        public int mBagType;
        public int mItemNum;
        public Dictionary<int, Item> mItems;

        public Bag()
        {
            mBagType = 0;
            mItemNum = 0;
            mItems = new Dictionary<int, Item>();
        }

        /// <summary>
        /// Reads a bag type byte and an unsigned 16-bit item count, then that many items. Type 2
        /// bags hold ItemDestiny records, which carry 4 extra bytes each; other bags hold plain
        /// Item records. Items are keyed by position, so two items with the same position leave
        /// only the later one, while offset still moves past both.
        /// </summary>
        public Bag(byte[] data, ref int offset)
        {
            mBagType = data[offset]; offset += 1;
            mItemNum = BitConverter.ToUInt16(data, offset); offset += 2;
            mItems = new Dictionary<int, Item>();
            if (mBagType == 2)
            {
                for (int i = 0; i < mItemNum; i++)
                {
                    ItemDestiny item = new ItemDestiny(data, ref offset);
                    mItems[item.mPosition] = item;
                }
            }
            else
            {
                for (int i = 0; i < mItemNum; i++)
                {
                    Item item = new Item(data, ref offset);
                    mItems[item.mPosition] = item;
                }
            }
        }
    }

    public class RoleRes
    {

        public RoleRes()
        {
        }

        /// <summary>
        /// Role id 0 means the player's own character, whose model path is built from the account's
        /// wrap id, job, gender and cloth level. Other ids take their path from GameClient, and a
        /// null path returns null so InitRoles skips that role. The relative path also serves as
        /// the download name.
        /// </summary>
        public sDownloadInfo InitRole(int nID)
        {
            String path = "";
            // 玩家自己角色的资源需要自己拼装
            if (nID == 0)
            {
                Account acc = GameClient.Instance.MyAccount;
                if (acc != null)
                {
                    path = Global.getModelResPath(acc.mWrapId, (int)acc.mJob, acc.mGender, GameClient.Instance.getRoleClothLevel());
                }
            }
            else
            {
                path = GameClient.Instance.getModelUrlByRoleID(nID);
                if (path == null)
                {
                    return null;
                }
            }

            sDownloadInfo df = new sDownloadInfo();
            df.path = UnityNetWork.Instance.ResIPAddress + path;
            df.name = path;
            df.type = eDownloadResType.T_GameObject;
            df.callback = ProcessDownLoaded;
            return df;
        }

        public void ProcessDownLoaded(String name, UnityEngine.Object obj, eDownloadResType type, byte byDownloadState)
        {
        }
    }
}
