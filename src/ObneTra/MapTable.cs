/*
 * Loads map rows into TMap objects keyed by map ID and builds a reverse index from each talking
 * NPC ID to the map that lists it and its position there. The index is filled while each map is
 * read, from the TMap's mTalkNpc list.
 */
using System;
using System.Collections.Generic;



namespace ObneTra
{
    public class TMapTalkNpc
    {
        public int mID;
        public float fPositionX;
        public float fPositionY;

        public TMapTalkNpc()
        {
        }
    }

    public class MapTable
    {
        //<talknpcid, List(mapId, x, y)>
        public Dictionary<int, List<float>> mFindNpcInMaps;

        public Dictionary<int, TMap> mMaps;

        public MapTable()
        {
            mMaps = new Dictionary<int, TMap>();
            mFindNpcInMaps = new Dictionary<int, List<float>>();
        }

        static MapTable mInstance = null;
        public static MapTable Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new MapTable();
                }
                return mInstance;
            }
        }

        public bool loadMapTable(string szText)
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
                // Rows need at least 17 columns; a blank line splits into one column and is
                // dropped by this test, since blank lines are not filtered earlier.
                if (blocks.Length > 16)
                {
                    TMap t = new TMap(blocks);
                    mMaps[t.mID] = t;

                    //把npc添加入寻找npcs中,以便于查找
                    foreach (TMapTalkNpc npc in t.mTalkNpc)
                    {
                        // Each entry holds three floats: the map ID, then X, then Y. An NPC listed
                        // in several maps keeps only the map read last.
                        List<float> data = new List<float>();
                        data.Add(t.mID);
                        data.Add(npc.fPositionX);
                        data.Add(npc.fPositionY);
                        mFindNpcInMaps[npc.mID] = data;
                    }
                }
            }
            return true;
        }
    }
}
