/*
 * Builds dungeon and map records from rows of string fields. Each constructor reads its fields in
 * a fixed column order through a running index i, so the columns must match that order exactly.
 * Empty numeric fields become 0, and quoted comma lists become integer lists. When
 * InitGame.Instance.mIs_ManYou is set, both constructors insert "_my" before the scene path's
 * extension, so InitGame must exist before any record is built.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ObneTra
{
	public class TDungeon
	{
		///剧情ID
		public int mID;
		///剧情名
		public string mName;
		///描述
		public string mDescription;
		///等级限制
		public int mLevelLimitation;
		///前置任务ID列表
		public List<int> mPreTask;
		///前置剧情ID列表
		public List<int> mPreDungeon;
		///前置剧情脚本
		public string mPreScript;
		///剧情脚本
		public string mScript;
		
		///经验奖励
		public int mExperience;
		///金钱奖励
		public int mMoney;
		///荣誉值奖励
		public int mCredit;
		///战斗力奖励
		public int mSophisticate;
		///奖励物品ID
		public int mRewardID;
		
		///消耗体力
		public int mVitality;
		///是否世界Boss	
		public bool mIsHeroDungeon;
		///图标
		public string mIconAtlasUrl;
		public string mIconName;
		public int mIconX;
		public int mIconY;
		
		///组号
		public int mDungeonGroupID;
		///场景
		public string mSceneUrl;
		///场景信息地址
		public string mSceneInfoUrl;
		///玩家坐标和朝向
		public float mPlayerPosX,mPlayerPosZ,mPlayerRotY;
		///是否Boss副本
		public bool mIsBigDungeon;
		
		/// <summary>
		/// Needs at least 22 fields: ID through icon name (0 to 16), icon position (17), group
		/// (18), scene (19), scene info (20) and player pose (21); a shorter row throws
		/// IndexOutOfRangeException.
		/// </summary>
		public TDungeon(string[] blocks)
		{
			int i = 0;
			mID = int.Parse((blocks[i]==string.Empty) ? "0" : blocks[i]);++i;
			mName = blocks[i];++i;
			mDescription = blocks[i];++i;
			mLevelLimitation = int.Parse((blocks[i]==string.Empty) ? "0" : blocks[i]);++i;
			mPreTask = new List<int>();
			mPreDungeon = new List<int>();
			string l_StrTmp = blocks[i].Replace("\"",string.Empty);++i;
			string[] l_ss = l_StrTmp.Split(',');
			foreach(string s in l_ss)
			{
				// An empty list field splits to a single empty string, so it adds one 0 rather
				// than leaving the list empty; "\"3,5\"" gives [3, 5].
				mPreTask.Add(int.Parse((s==string.Empty) ? "0" : s));
			}
			l_StrTmp = blocks[i].Replace("\"",string.Empty);++i;
			l_ss = l_StrTmp.Split(',');
			foreach(string s in l_ss)
			{
				mPreDungeon.Add(int.Parse((s==string.Empty) ? "0" : s));
			}
			mPreScript = blocks[i];++i;
			mScript = blocks[i];++i;
			
			mExperience = int.Parse((blocks[i]==string.Empty) ? "0" : blocks[i]);++i;
			mMoney = int.Parse((blocks[i]==string.Empty) ? "0" : blocks[i]);++i;
			mCredit = int.Parse((blocks[i]==string.Empty) ? "0" : blocks[i]);++i;
			mSophisticate = int.Parse((blocks[i]==string.Empty) ? "0" : blocks[i]);++i;
			mRewardID = int.Parse((blocks[i]==string.Empty) ? "0" : blocks[i]);++i;
			
			mVitality = int.Parse((blocks[i]==string.Empty) ? "0" : blocks[i]);++i;
			// The ones digit is the world Boss flag and the tens digit the Boss dungeon flag: 1
			// sets only mIsHeroDungeon, 10 only mIsBigDungeon, 11 both, and 21 only
			// mIsHeroDungeon, since 21/10 is 2.
			int	tmpIntl = int.Parse((blocks[i]==string.Empty) ? "0" : blocks[i]);++i;
			mIsHeroDungeon = (tmpIntl%10==1);
			mIsBigDungeon = (tmpIntl/10==1);
			mIconAtlasUrl = blocks[i];++i;
			mIconName = blocks[i];++i;
			l_StrTmp = blocks[i].Replace("\"",string.Empty);++i;
			l_ss = l_StrTmp.Split(',');
			// "12,34" gives X=12 and Y=34; any other number of parts, including an empty field,
			// leaves both at 0.
			if (l_ss.Length==2)
			{
				mIconX  = int.Parse((l_ss[0]==string.Empty) ? "0" : l_ss[0]);
				mIconY = int.Parse((l_ss[1]==string.Empty) ? "0" : l_ss[1]);
			}
			else
			{
				mIconX  = 0;mIconY = 0;
			}
			mDungeonGroupID = int.Parse((blocks[i]==string.Empty) ? "0" : blocks[i]);++i;
			mSceneUrl = blocks[i];++i;
			mSceneInfoUrl= blocks[i];++i;
			// The pose field is "(x, z);rotY". For "(1.5, 2.0);90", stripping the brackets and
			// spaces gives "1.5,2.0;90", so X=1.5, Z=2.0 and RotY=90.
			string l_Pos = blocks[i];++i;
			l_Pos = l_Pos.Replace("(",string.Empty);
			l_Pos = l_Pos.Replace(" ",string.Empty);
			l_Pos = l_Pos.Replace(")",string.Empty);
			string[] strings = l_Pos.Split(';');
			string[] strings2 = strings[0].Split(',');

			if (InitGame.Instance.mIs_ManYou)
			{
				// "Scenes/a.unity3d" becomes "Scenes/a_my.unity3d". Only the first two
				// dot-separated pieces are kept, and a path without a dot throws.
				string[] mo_str = mSceneUrl.Split('.');
				mSceneUrl = mo_str[0]+"_my."+mo_str[1];
			}
			// The invariant culture makes '.' the decimal separator whatever the device locale is.
			mPlayerPosX = float.Parse(strings2[0], System.Globalization.CultureInfo.InvariantCulture);
			mPlayerPosZ = float.Parse(strings2[1], System.Globalization.CultureInfo.InvariantCulture);
			mPlayerRotY = float.Parse(strings[1], System.Globalization.CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// 地图存储结构体
	/// </summary>
	public class TMap
	{
		///地图ID
		public int mID;
		///地图名
		public string mName;
		///描述
		public string mDescription;
		///等级限制
		public int mLevelLimitation;
		public int mPlayerPerLine;
		public int mWidth;
		public int mHeight;
		public int mStartX;
		public int mStartY;
		///前置任务ID列表
		public List<int> mPreTask;
		
		public List<int> mDungeons;
		///NPC群组
		public List<TMapTalkNpc> mTalkNpc;
		///地图图标
		public string mIconAtlasUrl;
		public string mIconName;
		public int mIconX;
		public int mIconY;
		//场景地址
		public string mSceneUrl;
		///场景信息地址
		public string mSceneInfoUrl;
		
		/// <summary>
		/// Needs at least 17 fields: ID through start Y (0 to 8), pre-task list (9), dungeon list
		/// (10), NPC list (11), icon atlas and name (12, 13), icon position (14), scene (15) and
		/// scene info (16).
		/// </summary>
		public TMap(string[] blocks)
		{
			int i = 0;
			mID = int.Parse((blocks[i]==string.Empty) ? "0" : blocks[i]);++i;
			mName = blocks[i];++i;
			mDescription = blocks[i];++i;
			mLevelLimitation = int.Parse((blocks[i]==string.Empty) ? "0" : blocks[i]);++i;
			mPlayerPerLine = int.Parse((blocks[i]==string.Empty) ? "0" : blocks[i]);++i;
			mWidth = int.Parse((blocks[i]==string.Empty) ? "0" : blocks[i]);++i;
			mHeight = int.Parse((blocks[i]==string.Empty) ? "0" : blocks[i]);++i;
			mStartX = int.Parse((blocks[i]==string.Empty) ? "0" : blocks[i]);++i;
			mStartY = int.Parse((blocks[i]==string.Empty) ? "0" : blocks[i]);++i;
			mPreTask = new List<int>();
			mDungeons = new List<int>();
			mTalkNpc = new List<TMapTalkNpc>();
			string l_StrTmp = blocks[i].Replace("\"",string.Empty);++i;
			string[] l_ss = l_StrTmp.Split(',');
			foreach(string s in l_ss)
			{
				mPreTask.Add(int.Parse((s==string.Empty) ? "0" : s));
			}
			l_StrTmp = blocks[i].Replace("\"",string.Empty);++i;
			l_ss = l_StrTmp.Split(',');
			foreach(string s in l_ss)
			{
				mDungeons.Add(int.Parse((s==string.Empty) ? "0" : s));
			}
			l_StrTmp = blocks[i].Replace("\"",string.Empty);++i;
			// Entries are separated by ';' and each one is "id,x,y". Entries without exactly three
			// parts are skipped, so an empty field gives no NPCs. Unlike the other lists, there is
			// no empty-to-0 guard here, so "5,,7" throws.
			l_ss = l_StrTmp.Split(';');
			foreach(string s in l_ss)
			{
				string[]l_tmps = s.Split(',');
				if (l_tmps.Length==3)
				{
					TMapTalkNpc l_NewNpc = new TMapTalkNpc();
					l_NewNpc.mID = int.Parse(l_tmps[0]);
					l_NewNpc.fPositionX = int.Parse(l_tmps[1]);
					l_NewNpc.fPositionY = int.Parse(l_tmps[2]);
					mTalkNpc.Add(l_NewNpc);
				}
			}
			mIconAtlasUrl = blocks[i];++i;
			mIconName = blocks[i];++i;
			l_StrTmp = blocks[i].Replace("\"",string.Empty);++i;
			l_ss = l_StrTmp.Split(',');
			if (l_ss.Length==2)
			{
				mIconX  = int.Parse((l_ss[0]==string.Empty) ? "0" : l_ss[0]);
				mIconY = int.Parse((l_ss[1]==string.Empty) ? "0" : l_ss[1]);
			}
			else
			{
				mIconX  = 0;mIconY = 0;
			}
			mSceneUrl = blocks[i];++i;
			mSceneInfoUrl= blocks[i];++i;
			// Same "_my" path rewrite as in TDungeon, with the same dot rule.
			if (InitGame.Instance.mIs_ManYou )
			{
				string[] mo_str = mSceneUrl.Split('.');
				mSceneUrl = mo_str[0]+"_my."+mo_str[1];
			}
		}
	}
}
