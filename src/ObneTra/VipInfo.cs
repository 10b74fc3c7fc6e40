/*
 * Builds VIP reward boards from a JSON string. The "Vip" and "Single" sections each become a list
 * of VipInfo, and each VipInfo holds a title, a description and its item triples.
 */
using System;
using System.Collections.Generic;

namespace ObneTra
{     
    public class VipItemInfo
    {
        public ItemType mType;
        public int mID;
        public int mNum;
    }

    public class VipInfo
    {
        public string mTitle;
        public string mDescription;
        public List<VipItemInfo> mItems;

        public VipInfo()
        {
            mItems = new List<VipItemInfo>();
        }

    }

    public class VipBoardInfo
    {
        public List<VipInfo> mVips;
        public List<VipInfo> mSingles;
 
        /// <summary>
        /// Both sections go through the same buildInfo, which appends to whichever list is passed
        /// in.
        /// </summary>
        public VipBoardInfo(string jsonString)
        {
            mVips = new List<VipInfo>();
            mSingles = new List<VipInfo>();
            Json.JsonObject jsonObject = new Json.JsonObject(jsonString);
            buildInfo(jsonObject["Vip"], mVips);
            buildInfo(jsonObject["Single"], mSingles);
        }  

        /// <summary>
        /// Each entry needs Title, Description and Items properties. Each item is a three-element
        /// array read by position as type, ID and count.
        /// </summary>
        private void buildInfo(Json.JsonProperty vip, List<VipInfo> infoList)
        {                  
            foreach (Json.JsonProperty title in vip.Items)
            {
                VipInfo vipInfo = new VipInfo();
                vipInfo.mTitle = title["Title"].Value;
                vipInfo.mDescription = title["Description"].Value;
                Json.JsonProperty items = title["Items"];
                foreach (Json.JsonProperty item in items.Items)
                {
                    VipItemInfo info = new VipItemInfo();
                    // int.Parse throws FormatException when a value is not integer text, which
                    // aborts building the whole board.
                    info.mType = (ItemType)int.Parse(item[0].Value);
                    info.mID = int.Parse(item[1].Value);
                    info.mNum = int.Parse(item[2].Value);
                    vipInfo.mItems.Add(info);
                }
                infoList.Add(vipInfo);
            }    
        }
    }
}
