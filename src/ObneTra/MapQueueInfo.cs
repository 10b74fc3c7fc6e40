/*
 * Pairs a map id with the other players on it; the constructor keeps the given list reference.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObneTra
{
	public class MapQueueInfo
	{
	    public int mMapId;
	    public List<MapPlayerInfo> mOtherPlayer;
	    
	    public MapQueueInfo(int mapid, List<MapPlayerInfo> players)
	    {
	        mMapId = mapid;
	        mOtherPlayer = players;
	    }
	}
}
