/*
 * Lazily created singleton holding the shared layout that InitRaidUI writes its raid log into;
 * InitRecentLayout replaces it.
 */
using UnityEngine;

namespace ObneTra {
	public class RaidManager {
		public NGUILayout recentRaidLayout;
		private static RaidManager m_self = null;
		public static RaidManager Instance {
			get {
				if (m_self == null) {
					m_self = new RaidManager();
				}
				return m_self; 
			}
		}

		public void InitRecentLayout (GameObject panel, Rect winRect)
		{
			recentRaidLayout = new NGUILayout (panel, winRect);
		}
	}
}
