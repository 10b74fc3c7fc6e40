///////////////////////////////////////////////////////////////////////////////
//FormationManager.cs
//阵型管理器，负责阵型信息管理和查询
///////////////////////////////////////////////////////////////////////////////
using UnityEngine;
using System.Collections.Generic;

namespace ObneTra
{
	/// <summary>
	/// Singleton created on first access to Instance, which also runs Init so mOrderDict is filled
	/// before any caller reads it.
	/// </summary>
	public class FormationManager
	{
		
		/// <summary>
		/// Both IDs start at -1 until a formation ID is assigned.
		/// </summary>
		public int m_nCurFormationID = -1;	//当前使用的阵型的ID
		
		public UIClickFormatLabel m_CurSelFormationObj;	//当前选择的阵型位置图框
		
		public int m_CurSelFormationID = -1;		//当前选择的阵型的ID
		
		public bool  m_bFormationChange = false;		//阵型是否发生变化
		public bool  m_bSetupOtherFormation = false;   //设置对手阵型
		//阵营点击-设置默认次序字典  key=阵型位置摆放从上到下先左后右 （index）  value=返回服务器所需位置  （order）
		public  Dictionary<int, int> mOrderDict;

		private static FormationManager m_self = null;
		public static FormationManager Instance
		{
			get
			{
				if(m_self == null) {
					m_self = new FormationManager();
					m_self.Init();
				}
				return m_self;
			}
		}
		
		
		/// <summary>
		/// Maps the nine board indices to server orders by the rule order = 3 * (index % 3) + 2 -
		/// index / 3, e.g. index 4 gives 3 + 2 - 1 = 4 and index 6 gives 0 + 2 - 2 = 0. The values
		/// form a permutation of 0 to 8, so each order is used once.
		/// </summary>
		void Init () {
			mOrderDict=new Dictionary<int, int>();
			mOrderDict[0]=2;
			mOrderDict[1]=5;
			mOrderDict[2]=8;
			mOrderDict[3]=1;
			mOrderDict[4]=4;
			mOrderDict[5]=7;
			mOrderDict[6]=0;
			mOrderDict[7]=3;
			mOrderDict[8]=6;
		}
	}
}
