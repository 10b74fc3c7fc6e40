using System;
using System.Collections.Generic;

namespace ObneTra
{
    /// <summary>
    /// Columns of state_c (one header line): 0 ID · 1 Effect (bundle file name under effect/,
    /// e.g. "X.unity3D") · 2 Loop (0 or 1) · 3 Pos (eAEffectPos name: Foot, Chest, Head, ...).
    /// </summary>
    public class StateEffectTable
    {
        private class TStateEffect
        {
            public string mEffect;
            public bool mLoop;
            public eAEffectPos mPos;
        }

        private Dictionary<int, TStateEffect> mStates;

        public StateEffectTable()
        {
            mStates = new Dictionary<int, TStateEffect>();
        }

        static StateEffectTable m_self = null;
        public static StateEffectTable Instance
        {
            get
            {
                if (m_self == null)
                {
                    m_self = new StateEffectTable();
                }
                return m_self;
            }
        }

        /// <summary>
        /// The first line is a header. Rows with fewer than four columns are ignored; a later row
        /// with the same id replaces the earlier one.
        /// </summary>
        public void LoadTable(string szText)
        {
            string[] lines = szText.Replace("\r", string.Empty).Replace("\"", string.Empty).Split('\n');
            bool bFirst = true;
            foreach (string szLine in lines)
            {
                if (bFirst)
                {
                    bFirst = false;
                    continue;
                }
                string[] blocks = szLine.Split('\t');
                if (blocks.Length < 4)
                {
                    continue;
                }

                TStateEffect state = new TStateEffect();
                state.mEffect = blocks[1];
                state.mLoop = blocks[2] == "1";
                // A name or a number; an empty or unknown cell gives the enum's 0 value.
                Enum.TryParse<eAEffectPos>(blocks[3], true, out state.mPos);
                mStates[int.Parse(blocks[0])] = state;
            }
        }

        /// <summary>
        /// The effect file name, or null when the state is unknown or has no effect (callers then
        /// show nothing).
        /// </summary>
        public string GetEffectInfo(int nID)
        {
            TStateEffect state;
            if (mStates.TryGetValue(nID, out state) && state.mEffect != string.Empty)
            {
                return state.mEffect;
            }
            return null;
        }

        public bool IsLoop(int nID)
        {
            TStateEffect state;
            return mStates.TryGetValue(nID, out state) && state.mLoop;
        }

        public eAEffectPos GetEffectPos(int nID)
        {
            TStateEffect state;
            return mStates.TryGetValue(nID, out state) ? state.mPos : default(eAEffectPos);
        }
    }
}
