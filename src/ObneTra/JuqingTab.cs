/*
 * Groups dialogue lines by a numeric ID read from the first column, keeping the lines of each ID
 * in file order. Each load clears the table, skips the header and empty lines, and turns columns 1
 * to 4 of a row into a JuqingInfo.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObneTra
{
    public class JuqingInfo
    {
        public wordsDisplayType mType;
        public string words;
        public string targetnpcid;
        public bool bRight;
        public JuqingInfo(string tp, string word, string npcid, string isright)
        {
			try{				
	            // If the type column is not an integer, a warning is logged and mType keeps its
	            // default value.
	            mType = (wordsDisplayType)(int.Parse(tp));
			}catch(System.Exception e){
				Global.DebugLogWarning("error juqing:" + e.Message);
			}  
            words = word;
            targetnpcid = npcid;
            // Only the exact text "0" gives false; anything else, including an empty column, gives
            // true.
            if (isright.Equals("0"))
                bRight = false;
            else
                bRight = true;
        }
    }

    public class JuqingTable
    {
        public Dictionary<int, List<JuqingInfo>> mSay = new Dictionary<int,List<JuqingInfo>>();

        private JuqingTable()
        {

        }
        private static JuqingTable mInstance = null;
        
        public static JuqingTable Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new JuqingTable();
                }
                return mInstance;
            }
        }
        
        public void LoadTable(string szText)
        {
            string[] lines = szText.Replace("\r", string.Empty).Replace("\"", string.Empty).Split('\n');
            mSay.Clear();
            int nnow = 0;
            int ncur = 0;
            foreach (string each in lines)
            {
                if (ncur++ == 0 || each.Length == 0)
                    continue;
                string[] columns = each.Replace("\"",string.Empty).Split('\t');
				try{
                	nnow = int.Parse(columns[0]);
				}catch(System.Exception e){
					Global.DebugLogWarning("wrong juqing table: " + each + ":" + e.Message);
					continue;
				}
                // The ID gets an entry before the column-1 check, so an ID whose rows all have an
                // empty column 1 maps to an empty list.
                if (!mSay.ContainsKey(nnow))
                    mSay.Add(nnow, new List<JuqingInfo>());
                if (columns[1].Length == 0)
                    continue;
                mSay[nnow].Add(new JuqingInfo(columns[1],columns[2],columns[3],columns[4]));
            }
            
        }
    }

}
