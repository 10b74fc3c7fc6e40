/*
 * Builds the client's outgoing binary requests and handles a set of server replies for tasks,
 * bags, maps, destiny stones, friends, manors, login, roles, chat, menus and tasks. Each request
 * method fills a fixed-size byte array with a request-specific first byte and its payload, passes
 * it to UnityNetWork.Instance.SendData, and returns true, or logs the exception and returns false.
 * The actor methods pass work to mActorManager and keep the current player's GameObject in
 * mPlayerObject. The on-handlers store what the server sent in shared state (m_Account, MyPlayer,
 * MyMainRole, task and menu stores) and refresh only the windows that are open. Some methods
 * depend on each other: moveTo records the position that addCurPlayer later uses for spawning, and
 * onMapLoaded places the player only once onGetAccountInfo has stored m_Account.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
namespace ObneTra
{
    public partial class GameClient
    {
        # region Protocol
        
        #region Task-Related
        /// <summary>
        /// Sends a 5-byte request: the first byte, then taskID as four bytes from BitConverter in
        /// the machine's byte order (little-endian on common platforms). A true result only means
        /// SendData returned without throwing. The server's answer arrives separately, through
        /// onCancelTask.
        /// </summary>
        public Boolean cancelTask(int taskID)
        {
            try
            {
                byte[] buff = new byte[5];
                buff[0] = 44;
                Array.Copy(BitConverter.GetBytes(taskID), 0, buff, 1, 4);
                UnityNetWork.Instance.SendData(buff);
                return true;
            }
            catch ( Exception e )
            {
                // Any exception from building or sending the packet is caught here. Only its
                // message is logged, and the caller sees false. Every request method below ends
                // the same way.
                Global.DebugLog(e.Message);
                return false;
            }
        }
        #endregion

        //获取背包数据
        public Boolean getBagData(int bagType)
        {
            try
            {
                byte[] buff = new byte[2];
                buff[0] = 8;
                // The cast keeps only the low eight bits, so bagType must be in 0–255 to arrive
                // unchanged. For example, 300 would go out as 44.
                buff[1] = (byte)bagType;
                UnityNetWork.Instance.SendData(buff);
                return true;
            }
            catch (Exception e)
            {
                Global.DebugLog(e.Message);
                return false;
            }
        }
        //进入地图
        public Boolean enterMap(int mapID)
        {
            try
            {
                byte[] buff = new byte[5];
                buff[0] = 33;
                Array.Copy(BitConverter.GetBytes(mapID), 0, buff, 1, 4);
                UnityNetWork.Instance.SendData(buff);
                // This is stored only after SendData returned normally, so a failed send keeps the
                // previously requested map ID.
                m_ApplyMapID = mapID;
                return true;
            }
            catch (Exception e)
            {
                Global.DebugLog(e.Message);
                return false;
            }
        }
        /// <summary>
		/// 移动到地图上的指定位置
		/// </summary>
		/// <param name="cx">X当前位置</param>
        /// <param name="cy">Y当前位置</param>
        /// <param name="x">x目标位置</param>
        /// <param name="y">y目标位置</param>
        /// <returns></returns>
        public Boolean moveTo( Single cx, Single cy,Single x, Single y )
        {
            try
            {
                // 17 bytes = 1 first byte + four 4-byte floats: current x at offset 1, current y
                // at 5, target x at 9, target y at 13.
                byte[] buff = new byte[17];
                buff[0] = 34;
				Array.Copy(BitConverter.GetBytes(cx), 0, buff,1, 4);
                Array.Copy(BitConverter.GetBytes(cy), 0, buff,5, 4);
                Array.Copy( BitConverter.GetBytes( x ), 0, buff, 9, 4 );
                Array.Copy( BitConverter.GetBytes( y ), 0, buff, 13, 4 );
                UnityNetWork.Instance.SendData(buff);
                // The target, not the current position, is written to the account at once. When
                // not in a dungeon, addCurPlayer spawns the player at mMapX/mMapY, so the last
                // requested target becomes the next spawn point.
                m_Account.mMapX = x;
                m_Account.mMapY = y;
                return true;
            }
            catch ( Exception e )
            {
                Global.DebugLog(e.Message);
                return false;
            }
        }
        /// <summary>
        /// 摇副本
        /// </summary>
        /// <returns></returns>
        public Boolean getDungeonList(Int32 mapID)
        {
            try
            {
                // Same 5-byte shape as enterMap (first byte, then the map ID), but no field is
                // updated afterwards.
                byte[] buff = new byte[5];
                buff[0] = 32;
                Array.Copy(BitConverter.GetBytes(mapID), 0, buff, 1, 4);
                UnityNetWork.Instance.SendData(buff);
                return true;
            }
            catch (Exception e)
            {
                Global.DebugLog(e.Message);
                return false;
            }
        }
        /// <summary>
        /// Sends 11 bytes: the first byte, target narrowed to a 2-byte Int16 at offset 1, param0 at
        /// offset 3 and param1 at offset 7. getUseGoldMoneyInfo writes exactly this layout and
        /// differs only in its first byte.
        /// </summary>
        public Boolean useGoldMoney(UseGoldMoneyTarget target, int param0, int param1)
        {
            try
            {
                byte[] buff = new byte[11];
                buff[0] = 58;
                // The enum passes through Int16, so only enum values that fit in 16 bits keep
                // their meaning on the wire.
                Array.Copy(BitConverter.GetBytes((Int16)target), 0, buff, 1, 2);
                Array.Copy( BitConverter.GetBytes( param0 ), 0, buff, 3, 4 );

                Array.Copy( BitConverter.GetBytes( param1 ), 0, buff, 7, 4 );

                UnityNetWork.Instance.SendData(buff);
                return true;
            }
            catch ( Exception e )
            {
                Global.DebugLog(e.Message);
                return false;
            }
        }
        /// <summary>
        /// 得到摇副本提示信息
        /// </summary>
        /// <param name="target">摇哪种副本类型</param>
        /// <param name="param0">对应摇副本类型的参数</param>
        /// <returns>是否发送成功</returns>
        public Boolean getUseGoldMoneyInfo( UseGoldMoneyTarget target, int param0,int param1)
        {
            try
            {
                // Byte for byte the same layout as useGoldMoney. Both parameters always take their
                // four bytes, even when the target uses only one.
                byte[] buff = new byte[11];
                buff[0] = 59;
                Array.Copy( BitConverter.GetBytes( (Int16)target ), 0, buff, 1, 2 );
                Array.Copy( BitConverter.GetBytes( param0 ), 0, buff, 3, 4 );

                Array.Copy( BitConverter.GetBytes( param1 ), 0, buff, 7, 4 );

                UnityNetWork.Instance.SendData(buff);
                return true;
            }
            catch (Exception e)
            {
                Global.DebugLog(e.Message);
                return false;
            }
        }

        public Boolean raidsDungeon(int dungeonID, Int16 count, bool autoSellItem)
        {
            try
            {
                // 8 bytes: dungeonID at offsets 1–4, count as a 2-byte Int16 at 5–6, then a flag
                // byte at 7 that is 1 when autoSellItem is true and 0 otherwise.
                byte[] buff = new byte[8];
                buff[0] = 60;
                Array.Copy(BitConverter.GetBytes(dungeonID), 0, buff, 1, 4);
                Array.Copy(BitConverter.GetBytes(count), 0, buff, 5, 2);
                buff[7] = (byte)((autoSellItem == true) ? 1 : 0);
                UnityNetWork.Instance.SendData(buff);
                return true;
            }
            catch (Exception e)
            {
                Global.DebugLog(e.Message);
                return false;
            }
        }
        /// <summary>
        /// 获取天命背包数据
        /// </summary>
        /// <param name="bagIdx"></param>
        /// <returns></returns>
        public Boolean getDestinyBagData(int bagIdx)
        {
            try
            {
                byte[] buff = new byte[2];
                buff[0] = 61;
                // As in getBagData, only bag indexes 0–255 survive the byte cast.
                buff[1] = (byte)bagIdx;
                UnityNetWork.Instance.SendData(buff);
                return true;
            }
            catch (Exception e)
            {
                Global.DebugLog(e.Message);
                return false;
            }
        }
        /// <summary>
        /// 装备天命石
        /// </summary>
        /// <param name="roleIdx"></param>
        /// <param name="itemIdx"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        public Boolean equipDestiny(int roleIdx, int itemIdx, int position)
        {
            try
            {
                byte[] buff = new byte[10];
                buff[0] = 62;
                // The payload order differs from the parameter order: itemIdx fills bytes 1–4 and
                // roleIdx bytes 5–8, and position is the last of the 10 bytes. Swapping these
                // lines would change which value the server reads as which.
                Array.Copy( BitConverter.GetBytes( itemIdx ), 0, buff, 1, 4 );
                Array.Copy( BitConverter.GetBytes( roleIdx ), 0, buff, 5, 4 );
                buff[9] = (byte)position;
                UnityNetWork.Instance.SendData(buff);
                return true;
            }
            catch (Exception e)
            {
                Global.DebugLog(e.Message);
                return false;
            }
        }
        /// <summary>
        /// 拆卸天命石
        /// </summary>
        /// <param name="roleIdx"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        public Boolean unequipDestiny(int roleIdx, int position)
        {
            // This log line is outside the try, so it runs even when the send below fails.
            Global.DebugLog( roleIdx + " : " + position );
            try
            {
                byte[] buff = new byte[6];
                buff[0] = 63;
                Array.Copy( BitConverter.GetBytes( roleIdx ), 0, buff, 1, 4 );
                buff[5] = (byte)position;
                UnityNetWork.Instance.SendData(buff);
                return true;
            }
            catch (Exception e)
            {
                Global.DebugLog(e.Message);
                return false;
            }
        }
        /// <summary>
        /// 获得一个玩家角色的天命详细信息
        /// </summary>
        /// <param name="roleIdx"></param>
        /// <returns></returns>
        public Boolean getRoleDestinyDetail(int roleIdx)
        {
            try
            {
                // Requests the destiny details of one role by its index, in the common 5-byte
                // index layout.
                byte[] buff = new byte[5];
                buff[0] = 64;
                Array.Copy( BitConverter.GetBytes( roleIdx ), 0, buff, 1, 4 );
                UnityNetWork.Instance.SendData(buff);
                return true;
            }
            catch (Exception e)
            {
                Global.DebugLog(e.Message);
                return false;
            }
        }
        /// <summary>
        /// 发送本人好友列表
        /// </summary>
        /// <returns></returns>
        public Boolean getFriendList()
        {
            try
            {
                // Requests with no payload are a single byte, the request code alone.
                byte[] buff = new byte[1];
                buff[0] = 65;
                UnityNetWork.Instance.SendData(buff);
                return true;
            }
            catch ( Exception e )
            {
                Global.DebugLog( e.Message );
                return false;
            }
        }
        /// <summary>
        /// 添加好友
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public Boolean addFriend(string name)
        {
            try
            {
                // The packet is always a fixed 65 bytes, whatever the name length. The bytes after
                // the name's terminator stay zero.
                byte[] buff = new byte[65];
                buff[0] = 66;
                // The name is measured in UTF-8 bytes, not characters. A non-ASCII character takes
                // two to four bytes, so fewer such characters fit in the buffer.
                byte[] arr = Encoding.UTF8.GetBytes( name );
                Array.Copy( arr, 0, buff, 1, arr.Length );
                // Writes the zero terminator right after the name. With a 64-byte name this index
                // is 65 and throws. A longer name makes Array.Copy throw, and a null name throws
                // in GetBytes. Each case is caught below and returns false.
                buff[arr.Length + 1] = 0;
                UnityNetWork.Instance.SendData(buff);
                return true;
            }
            catch (Exception e)
            {
                Global.DebugLog(e.Message);
                return false;
            }
        }
        /// <summary>
        /// 删除好友
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public Boolean removeFriend(string name)
        {
            try
            {
                // Same fixed 65-byte, zero-terminated layout as addFriend with its own first byte,
                // so the same name-length limit applies.
                byte[] buff = new byte[65];
                buff[0] = 67;
                byte[] arr = Encoding.UTF8.GetBytes( name );
                Array.Copy( arr, 0, buff, 1, arr.Length );
                buff[arr.Length + 1] = 0;
                UnityNetWork.Instance.SendData(buff);
                return true;
            }
            catch ( Exception e )
            {
                Global.DebugLog( e.Message );
                return false;
            }
        }
        /// <summary>
        /// 合成天命石
        /// </summary>
        /// <returns></returns>
        public Boolean composeDestiny()
        {
            try
            {
                // A one-byte request with no arguments. The result comes back through a server
                // reply, not through this return value.
                byte[] buff = new byte[1];
                buff[0] = 68;
                UnityNetWork.Instance.SendData(buff);
                return true;
            }
            catch (Exception e)
            {
                Global.DebugLog(e.Message);
                return false;
            }
        }
        /// <summary>
        /// 获得一次可用合成次数
        /// </summary>
        /// <returns></returns>
        public Boolean getComposeInfo()
        {
            try
            {
                // Also a bare one-byte request. Like composeDestiny, it carries no item index.
                byte[] buff = new byte[1];
                buff[0] = 69;
                UnityNetWork.Instance.SendData(buff);
                return true;
            }
            catch ( Exception e )
            {
                Global.DebugLog( e.Message );
                return false;
            }
        }
        /// <summary>
        /// 销毁天命石
        /// </summary>
		public Boolean destroyDestiny(int itemIdx, DestoryDestinyOption option)
        {
            try
            {
                // 6 bytes: the item index at offsets 1–4 and the option enum as a single byte at
                // offset 5. pickupDestiny below uses the same shape with a different first byte.
                byte[] buff = new byte[6];
                buff[0] = 70;
				Array.Copy( BitConverter.GetBytes( itemIdx ), 0, buff, 1, 4 );
				buff[5] = (byte)option;
                UnityNetWork.Instance.SendData(buff);
                return true;
            }
            catch ( Exception e )
            {
                Global.DebugLog(e.Message);
                return false;
            }
        }
		/// <summary>
		/// 炼化天命石
		/// </summary>
		public Boolean upgradeDestiny(int itemIdx)
		{
			try
			{
				// Item index only, 5 bytes. getUpgradeDestinyInfo sends the identical layout with
				// its own first byte.
				byte[] buff = new byte[5];
				buff[0] = 71;
				Array.Copy( BitConverter.GetBytes( itemIdx ), 0, buff, 1, 4 );
				UnityNetWork.Instance.SendData(buff);
				return true;
			}
			catch ( Exception e )
			{
				Global.DebugLog(e.Message);
				return false;
			}
		}
		/// <summary>
		/// 获得一次可用炼化次数
		/// </summary>
		/// <returns></returns>
		public Boolean getUpgradeDestinyInfo(int itemIdx)
		{
			try
			{
				// Same payload as upgradeDestiny, so the item whose upgrade information is queried
				// goes at offsets 1–4.
				byte[] buff = new byte[5];
				buff[0] = 72;
				Array.Copy( BitConverter.GetBytes( itemIdx ), 0, buff, 1, 4 );
				UnityNetWork.Instance.SendData(buff);
				return true;
			}
			catch ( Exception e )
			{
				Global.DebugLog( e.Message );
				return false;
			}
		}
        /// <summary>
        /// 拾取天命石
        /// </summary>
        /// <returns></returns>
        public Boolean pickupDestiny( int itemIdx, PickupDestinyOption option )
        {
            try
            {
                byte[] buff = new byte[6];
                buff[0] = 73;
                Array.Copy( BitConverter.GetBytes( itemIdx ), 0, buff, 1, 4 );
                buff[5] = (byte)option;
                UnityNetWork.Instance.SendData(buff);
                return true;
            }
            catch (Exception e)
            {
                Global.DebugLog(e.Message);
                return false;
            }
        }
        /// <summary>
        /// 装备整理
        /// </summary>
        /// <param name="bagType"></param>
        /// <returns></returns>
        public Boolean sortBag(BagType bagType)
        {
            try
            {
                byte[]  buff = new byte[2];
                buff[0] = 80;
                // The BagType enum is cast to one byte, so only members with values 0–255 reach
                // the server intact.
                buff[1] = (byte)bagType;
                UnityNetWork.Instance.SendData( buff );
                return true;
            }
            catch ( Exception e )
            {
                Global.DebugLog(e.Message);
                return false;
            }
        }
        /// <summary>
        /// 获取领地信息
        /// </summary>
        /// <param name="playerIndex"></param>
        /// <returns></returns>
        public Boolean getManorInfo( int playerIndex )
        {
            try
            {
                // The player index goes in little-endian order (on common platforms) at offsets
                // 1–4.
                byte[]  buff = new byte[5];
                buff[0] = 74;
                Array.Copy( BitConverter.GetBytes( playerIndex ), 0, buff, 1, 4 );
                UnityNetWork.Instance.SendData( buff );
                return true;
            }
            catch (Exception e)
            {
                Global.DebugLog(e.Message);
                return false;
            }
        }
        /// <summary>
        /// 收获指定类型的产物
        /// </summary>
        /// <param name="playerIndex"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public Boolean pickupManorProductivity( int playerIndex, ManorType type )
        {
            try
            {
                // 6 bytes: the player index at 1–4, then the facility type as one byte at 5.
                byte[]  buff = new byte[6];
                buff[0] = 75;
                Array.Copy( BitConverter.GetBytes( playerIndex ), 0, buff, 1, 4 );
                buff[5] = (byte)type;
                UnityNetWork.Instance.SendData( buff );
                return true;
            }
            catch ( Exception e )
            {
                Global.DebugLog( e.Message );
                return false;
            }
        }
        /// <summary>
        /// 在商行交易物资
        /// </summary>
        /// <param name="playerIndex"></param>
        /// <param name="ironNum"></param>
        /// <param name="woodNum"></param>
        /// <param name="materialNum"></param>
        /// <param name="npcType"></param>
        /// <param name="useGoldMoney"></param>
        /// <returns></returns>
        public Boolean manorTrade(int playerIndex, int ironNum, int woodNum, int materialNum, ManorTradingNpcType npcType,
            bool useGoldMoney, bool isClientHot)
        {
            try
            {
                // index advances past each field as it is written. The fields land at: npcType 1,
                // playerIndex 2–5, ironNum 6–9, woodNum 10–13, materialNum 14–17, useGoldMoney 18,
                // isClientHot 19. That exactly fills the 20 bytes, so adding a field also means
                // growing the array. npcType goes first even though it comes later in the
                // parameter list.
                int index = 0;
                byte[]  buff = new byte[20];
                buff[index] = 76;
                index ++;
                buff[index] = (byte)npcType;
                index ++;
                Array.Copy(BitConverter.GetBytes(playerIndex),0,buff,index,4);
                index += 4;
                Array.Copy(BitConverter.GetBytes(ironNum),0,buff,index,4);
                index += 4;
                Array.Copy(BitConverter.GetBytes(woodNum), 0, buff,index, 4);
                index += 4;
                Array.Copy(BitConverter.GetBytes(materialNum), 0, buff, index, 4);
                index += 4;
                buff[index] = (byte)(useGoldMoney == true ? 1 : 0);
                index ++;
                buff[index] = (byte)(isClientHot == true ? 1 : 0);
                index ++;
                UnityNetWork.Instance.SendData( buff );
                return true;
            }
            catch ( Exception e )
            {
                Global.DebugLog( e.Message );
                return false;
            }
        }
        /// <summary>
        /// 升级产出设施
        /// </summary>
        /// <param name="type"></param>
        /// <param name="option"></param>
        /// <returns></returns>
        public Boolean upgradeManor(ManorType type,ManorUpgradeOption option)
        {
            try
            {
                // 3 bytes: the facility type at offset 1 and the upgrade option at offset 2, each
                // narrowed to one byte.
                byte[]  buff = new byte[3];
                buff[0] = 77;
                buff[1] = (byte)type;
                buff[2] = (byte)option;
                UnityNetWork.Instance.SendData( buff );
                return true;
            }
            catch ( Exception e )
            {
                Global.DebugLog( e.Message );
                return false;
            }
        }
        /// <summary>
        /// 升级商车
        /// </summary>
        /// <returns></returns>
        public Boolean upgradeManorTrading(ManorTradingUpgradeOption option)
        {
            try
            {
                // Two bytes: the first byte and the option.
                byte[]  buff = new byte[2];
                buff[0] = 78;
                buff[1] = (byte)option;
                UnityNetWork.Instance.SendData( buff );
                return true;
            }
            catch ( Exception e )
            {
                Global.DebugLog( e.Message );
                return false;
            }
        }
        /// <summary>
        /// 升品产出设施
        /// </summary>
        /// <param name="manorType"></param>
        /// <returns></returns>
        public Boolean upgradeManorQuality(ManorType manorType)
        {
            try
            {
                // Two bytes: the first byte and the facility type whose quality is raised.
                byte[]  buff = new byte[2];
                buff[0] = 79;
                buff[1] = (byte)manorType;
                UnityNetWork.Instance.SendData( buff );
                return true;
            }
            catch ( Exception e )
            {
                Global.DebugLog( e.Message );
                return false;
            }
        }

        #endregion
        #region Actor Related
        public ActorFighter GetFighterInterface( GameObject obj )
        {
            return mActorManager.GetFighterInterface( obj );
        }
       
        /// <summary>
        /// Creation is handed to the actor manager. Only for E_CurPlayer is the returned object
        /// also kept in mPlayerObject, so RemoveAllPlayers can destroy it later. Other actor types
        /// leave mPlayerObject unchanged.
        /// </summary>
        public GameObject AddActor( int index, string name, Vector2 position, EActorType actorType, GameObject prefab )
        {
            GameObject go = mActorManager.AddActor( index, name, position, actorType , prefab);
            if ( actorType == EActorType.E_CurPlayer )
            {  
                 mPlayerObject = go;
            }
            return go;
        }
        /// <summary>
        /// 根据角色类型*角色ID得到角色的GameObject
        /// </summary>
        /// <param name="etype">角色类型</param>
        /// <param name="mID">角色唯一ID</param>
        /// <returns>角色的GameObject</returns>
        public GameObject FindActor(EActorType etype, int mID)
        {
            // Actors are found by child name: the enum member's name followed by the ID, so
            // E_CurPlayer with ID 5 becomes "E_CurPlayer5". Only direct children of roleRoot are
            // searched, and null comes back when no child has that name.
            string name = etype.ToString() + mID.ToString();
            Transform t = mActorManager.roleRoot.transform.FindChild(name);
            if (t != null)
                return t.gameObject;
            else
                return null;
        }
        /// <summary>
        /// 根据PlayerIndex或createActorID来移除场景上的角色
        /// </summary>
        /// <param name="index">PlayerIndex或createActorID</param>
        public void RemoveActor( EActorType etype, int index )
        {
            mActorManager.RemoveActor( etype, index );
        }
        public void RemoveAllPlayers()
        {
            // The current player's object is destroyed directly and the field cleared before the
            // manager removes the rest, so the next AddActor or addCurPlayer starts from null.
            if (mPlayerObject != null)
            {
                GameObject.Destroy(mPlayerObject);
                mPlayerObject = null;
            }
            mActorManager.RemoveAllPlayer();
          
            // NPC marks are cleared together with the players, so no marks stay behind for actors
            // that are gone.
            NpcMarkManager.Instance.Clear();
        }

        public void HideAllPlayers( bool hide )
        {
            mActorManager.HideAllPlayer( hide );
        }
        /// <summary>
        /// Splits the main camera's rendering into three cameras ordered by depth. A terrain child
        /// camera at depth 0 clears to the skybox. A glow child camera at depth 1 draws only the
        /// selected-effect layer. The main camera at depth 2 draws the rest. The later cameras do
        /// not clear, so each draws over the one before it. Existing children named glowCamera or
        /// terCamera are reused as they are, so repeated calls neither duplicate them nor reset
        /// their settings.
        /// </summary>
        private void CreateEffectCamera()
        {
            Transform glowCameraTran = Camera.mainCamera.transform.FindChild( "glowCamera" );
            GameObject glowCameraObj = null;
            if ( glowCameraTran != null )
            {
                glowCameraObj = glowCameraTran.gameObject;
            }
            if ( glowCameraObj == null )
            {
                glowCameraObj = new GameObject( "glowCamera" );
                glowCameraObj.AddComponent( "Glow" );
                Camera glowCamera = glowCameraObj.AddComponent( "Camera" ) as Camera;
                glowCameraObj.transform.parent = Camera.mainCamera.transform;
                glowCameraObj.transform.localPosition = Vector3.zero;
                glowCameraObj.transform.localScale = Vector3.one;
                glowCameraObj.transform.localEulerAngles = Vector3.zero;
                // A single-layer mask: for layer 8, for example, it is 1 << 8 = 256.
                glowCamera.cullingMask = 1 << g_LayerSelectedEfct;
                glowCamera.depth = 1;
                glowCamera.clearFlags = CameraClearFlags.Nothing;
            }
			
            // The same layer is removed from the main camera so those objects are drawn once, by
            // the glow camera. & 0x1f keeps the shift within 0–31, which matches Unity's 32
            // layers.
            Camera.mainCamera.cullingMask &= ~(1 << (g_LayerSelectedEfct & 0x1f));

            Transform terCameraTran = Camera.mainCamera.transform.FindChild( "terCamera" );
            GameObject terCameraObj = null;
            if ( terCameraTran != null )
            {
                terCameraObj = terCameraTran.gameObject;
            }
            if ( terCameraObj == null )
            {
                terCameraObj = new GameObject( "terCamera" );
                Camera terCamera = terCameraObj.AddComponent( "Camera" ) as Camera;

                terCameraObj.transform.parent = Camera.mainCamera.transform;
                terCameraObj.transform.localPosition = Vector3.zero;
                terCameraObj.transform.localScale = Vector3.one;
                terCameraObj.transform.localEulerAngles = Vector3.zero;

                terCamera.cullingMask = ( 1 << g_LayerTerrain );
				terCamera.depth = 0;
                terCamera.clearFlags = CameraClearFlags.Skybox;
            }
            // Needs an active terrain in the scene. The terrain is moved onto the layer that only
            // the terrain camera renders, and that layer is then removed from the main camera.
            Terrain.activeTerrain.gameObject.layer = g_LayerTerrain;
			Camera.mainCamera.cullingMask &= ~(1 << (g_LayerTerrain & 0x1f));
            // Depth 2 makes the main camera render last. Clear flag Nothing keeps the terrain and
            // glow images underneath it.
            Camera.mainCamera.depth = 2;
            Camera.mainCamera.clearFlags = CameraClearFlags.Nothing;
        }
                                
        #endregion
		public void RemoveAllFighters()
        {
            mActorManager.RemoveAllFighters();
        }
		public void RemoveAllObjects()
        {
            mActorManager.RemoveAllObjects();
		}
		
        /// <summary>
        /// 地图加载完成回调
        /// </summary>
        public void onMapLoaded()
        {
            // Marker objects found by name in the loaded scene get their behaviour components
            // attached by component name. A scene without them is left as it is.
            GameObject dungeonPoint = GameObject.Find( "DungeonPoint" );
            if ( dungeonPoint != null )
            {
                dungeonPoint.AddComponent( "DungeonPoint" );
            }
            GameObject dungeonPointEx = GameObject.Find( "DungeonPointEx" );
            if ( dungeonPointEx != null )
            {
                dungeonPointEx.AddComponent( "DungeonPointYX" );
            }
            Global.DebugLogWarning( "Valnedor Map Loaded:"+ m_Account );
            UIManager.Instance.m_bMainUiChange = true;
            // The player is placed only after onGetAccountInfo has stored m_Account, because
            // addCurPlayer reads the player index, name and position from it.
            if ( m_Account != null ) // have don;t get accout info with server, can't access MainRole,it will be a Error
            {
			    // Players are always cleared. They are re-added only outside arena fights, sky
			    // temple fights and dungeons, so in those modes this callback leaves the scene
			    // without them.
			    mActorManager.RemoveAllPlayer();
                if ( ( !UIArenaManager.Instance.mbFightingInJJC ) && ( !SkyTempleManager.Instance.mbFightingInST ) && ( !MyDungeon.IsDungeon ) )
                {
				    addCurPlayer( false );
                    // Other players already recorded in mOtherPlayers are replayed through
                    // onPlayerMoveIn so they reappear in the new scene. Then NPCs and their marks
                    // are loaded for the current map ID.
                    foreach ( MapPlayerInfo info in mOtherPlayers.Values )
                    {
                        onPlayerMoveIn( info );
                    }
                    NpcDynamicLoader.onMapLoaded( SceneManager.Instance.CurMapID );
                    NpcMarkManager.Instance.onMapLoaded( true );
                }
			}
        }
        /// <summary>
        /// Returns the level limitation of the first equipment in slot position 1 of the player's
        /// first role that has an item-table entry. Only the first mEquipmentNum entries are read.
        /// A null player, no such equipment or no table entry all give 0. mRoles must hold at least
        /// one role.
        /// </summary>
        public int GetClothesLevel( Player player )
        {
            if ( player != null )
            {
                // 获取主角的衣服等级
                int count = player.mRoles[0].mEquipmentNum;
                for ( int i = 0; i < count; i++ )
                {
                    RoleEquipment equipment = player.mRoles[0].mEquipments[i];
                    if ( equipment.mPosition == 1 )
                    {
                        TItem mItem = ItemTable.Instance.getItemInfo( equipment.mType, equipment.mID );
                        if ( mItem != null )
                        {
                            return mItem.mLevelLimitation;
                        }
                    }
                }
            }
            return 0;
        }
        
        /// <summary>
        /// 主角登场
        /// </summary>
        public void addCurPlayer(bool isDungeon)
        {
            // m_Account must already be set: its index, name, map position and appearance fields
            // are all read here.
            Global.DebugLogWarning("Valnedor Add CurPlayer:"+ m_Account.mMainRoleName );
            // In a dungeon, the spawn point comes from the dungeon table entry for
            // m_Dungeon.CurDungeonID and movement is locked. Otherwise the account's stored map
            // position is used and movement is allowed.
            if (isDungeon)
            {
                TDungeon dgInfo = DungeonTable.Instance.mDungeons[m_Dungeon.CurDungeonID];
                mPlayerObject = mActorManager.AddActor( m_Account.mPlayerIndex, m_Account.mMainRoleName, new Vector2( dgInfo.mPlayerPosX, dgInfo.mPlayerPosZ ), EActorType.E_CurPlayer);
                mPlayerObject.SendMessage("SetAllowMove", false);
            }
            else
            {
                mPlayerObject = mActorManager.AddActor(m_Account.mPlayerIndex, m_Account.mMainRoleName, new Vector2(m_Account.mMapX, m_Account.mMapY), EActorType.E_CurPlayer);
                mPlayerObject.SendMessage("SetAllowMove", true);
            }
            // The model resource is chosen from wrap ID, job, gender and the current cloth level.
            // It is requested after the actor object exists, so the load can attach to it.
            NpcDynamicLoader.LoadActorRes(EActorType.E_CurPlayer, m_Account.mPlayerIndex, m_Account.mMainRoleName, Global.getModelResPath(m_Account.mWrapId, (int)m_Account.mJob, m_Account.mGender, getRoleClothLevel()));
        }
        /// <summary>
        /// A one-byte packet whose only byte is 0.
        /// </summary>
        public bool ping()
        {
            try
            {
                byte[] buff = new byte[1];
                buff[0] = 0;
                UnityNetWork.Instance.SendData(buff);
                return true;
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
                return false;
            }
        }
        /// <summary>
        /// 游戏内部处理收到ping回应消息
        /// </summary>
        private void onPing()
        {
            // Each ping reply sends the next ping at once, so the exchange keeps going as long as
            // the server answers.
            ping();
        }
        /// <summary>
        /// 登陆检测回应
        /// </summary>
        /// <param name="login"></param>
        private void onLogin( Byte login, Boolean created)
        {
            //添加登录返回结果处理。
            Global.DebugLog( login + " "+ created );
            // 1 means success. 2 means the game version is too low, shown as an update prompt. Any
            // other value is treated as a failed login.
            if ( login==1)//是否登陆成功
            
            {
                // Without an existing character, the role-creation map is loaded. With one, the
                // start-up data requests go out instead.
                if ( !created )
                {
                    //选择角色
                    SceneManager.Instance.StartLoadMap( 10002, eInitMapType.CreatRole,null );
                }
                else
                {
                    getPracticeInfo();
                    mIsLoginShowNotice = true;//登录游戏时是否弹出活动公告界面
                    getDailyLoginAwardInfo();
                    Instance.getBagData( 0 );   // 请求玩家的背包数据
                    Instance.hasGift();//领取封测礼包
                }
                // Both success paths then post the system chat line and request the notice
                // information and the purchasable products.
                MobChatManager.Instance.onChat(3, "[15f158]<系统>[-]", "", "服务器登录成功!");
                getActionNoticeInfo();              // 请求系统公告信息
                iapGetAllProducts();
            }
            else if ( login == 2 )
            {
                //assetbundle 跟 客户端 资源版本号不一致 重新下载客户端
                sMessageBoxInfo info = new sMessageBoxInfo();
                info.text = "当前游戏版本号过低，请更新最新版本";
                info.type = MessageBoxType.MB_OkWithoutSel;
                // Pressing OK in the version box goes to updateVer, which may open the update
                // page.
                info.callback = new ProcessBoxCallBack(updateVer);
                MessageBoxManager.Instance.MessageBox(info);
            }
            else
            {
                sMessageBoxInfo info = new sMessageBoxInfo();
                info.text = "登录失败，请重启游戏";
                info.type = MessageBoxType.MB_OkWithoutSel;
                // Pressing OK in the failure box goes to loginFail, which reconnects.
                info.callback = new ProcessBoxCallBack( loginFail );
                MessageBoxManager.Instance.MessageBox(info);
            }
        }
            
        /// <summary>
        /// 登陆失败回调
        /// </summary>
        /// <param name="IsClickOk"></param>
        private void loginFail( bool IsClickOk, bool isSelect)
        {
            // Only the OK button starts a reconnect. isSelect is not read.
            if (IsClickOk)
            {
                ReConnect();
            }
        }
        /// <summary>
        /// 提示更新新版本
        /// </summary>
        private void updateVer(bool IsClickOk, bool isSelect)
        {
            if (IsClickOk == true )
            {
				// The update page opens only for App Store accounts with a non-empty update URL.
				// Other account types see the message box and nothing more.
				if(AccountType == ObneTra.AccountType.AT_AppStore
					&& UnityNetWork.Instance.UpDateUrl!=string.Empty)
				{
					Application.OpenURL(UnityNetWork.Instance.UpDateUrl);	
				}
            }
        }
        /// <summary>
        /// 多角色选择
        /// </summary>
        /// <param name="roleList"></param>
        private void onSelectRole( List<string> roleList ){
            // With several roles, the list goes to SelectRoleUI for the player to choose. With
            // exactly one, it is selected without asking. With none, the login-failed box appears
            // without a callback.
            if (roleList.Count > 0)
            {
                if (roleList.Count > 1) 
                {
                    SelectRoleUI.mRoleList = roleList;
                    UIManager.Instance.OpenUi("SelectRoleUI", true);
                }
                else
                {
                    selectRole(roleList[0]);
                }
            }
            else
            {
                sMessageBoxInfo info = new sMessageBoxInfo();
                info.text = "登录失败，请重启游戏";
                info.type = MessageBoxType.MB_OkWithoutSel;
                info.callback = null;
                MessageBoxManager.Instance.MessageBox(info);
            }
        }
        /// <summary>
        /// 角色创建的回应
        /// </summary>
        private void onCreate(int createResult)
        {
            // The result reaches the create-role screen only through SendMessage on this named
            // object. If the object is absent, the result is dropped. DontRequireReceiver stops
            // Unity from reporting an error when no script handles OnCreateResult.
            GameObject soundTransfrom = GameObject.Find( UIManager.CreateRole_Name );
            if ( soundTransfrom != null )
            {
                // Both branches forward the same result code. Only success also requests the
                // purchasable products.
                if ( createResult == 1 )
                {
                    soundTransfrom.SendMessage( "OnCreateResult", createResult, SendMessageOptions.DontRequireReceiver );
                    Global.DebugLog("Create Ok");
                    //获得陆双倍石
                    iapGetAllProducts();
                }
                else
                {
                    soundTransfrom.SendMessage( "OnCreateResult", createResult, SendMessageOptions.DontRequireReceiver );
                    Global.DebugLog("Create Failure");
                }
            }
        }
	    /// <summary>
	    /// Stores the account, requests its details and sets m_bIsGetAccountInfo. The city map is
	    /// loaded from the account only when it carries a positive map ID and the dungeon state
	    /// says not in a dungeon.
	    /// </summary>
	    private void onGetAccountInfo(Account account){
            m_Account = account;
            getAccountDetailInfo( m_Account.mPlayerIndex );
            m_bIsGetAccountInfo = true;
            //这个if不应该被调用了
			if ( m_Account.mMapID > 0 && !m_Dungeon.IsDungeon )
			{
				SceneManager.Instance.StartLoadMap( m_Account.mMapID, eInitMapType.City, null );
			}
        }
        /// <summary>
        /// The main role is the first role with mRoleID 0. If none has that ID, m_MainRole keeps
        /// its previous value. The formation request goes out either way.
        /// </summary>
        private void onGetAccountDetailInfo(Player player){
            MyPlayer = player;
            foreach ( Role role in Instance.MyPlayer.mRoles )
            {
                if ( role.mRoleID == 0 )
                {
                    m_MainRole = role;
                    UIManager.Instance.m_bMainUiChange = true;
                    break;
                }
            }
            getFormation();//获得玩家阵型信息
        }
        /// <summary>
        /// 收到某个角色信息
        /// </summary>
        /// <param name="ok"></param>
        /// <param name="role"></param>
        private void onGetRoleDetailInfo( Boolean ok, Role role )
        {
            // A false ok skips the merge, but the roles are still re-sorted and the windows
            // refreshed below.
            if ( ok )
            {
                if ( role.mRoleID == 0 )
                {
                    MobPropertyUI.ms_infoArrived = true;
                }
                for ( int i = 0; i < MyPlayer.mRoles.Count; i++ )
                {
                    // 更新主角装备
                    if ( role.mRoleID == 0 )
                    {
                        // 重新设置主角模型
                        int newClothID = 0, oldClothID = 0;
                        // When several slot-1 items exist, the last one's ID wins. With none, both
                        // IDs stay 0 and the model is not reloaded.
                        foreach ( RoleEquipment equipment in role.mEquipments )
                        {
                            if ( equipment.mPosition == 1 )
                            {
                                newClothID = equipment.mID;
                            }
                        }
                        foreach ( RoleEquipment equipment in MyMainRole.mEquipments )
                        {
                            if ( equipment.mPosition == 1 )
                            {
                                oldClothID = equipment.mID;
                            }
                        }
                        // Both cloth IDs must be read before MyMainRole is replaced. The model
                        // resource is reloaded only when the slot-1 item ID changed.
                        MyMainRole = role;
                        if ( newClothID != oldClothID )
                        {
                            NpcDynamicLoader.LoadActorRes( EActorType.E_CurPlayer, m_Account.mPlayerIndex,
                                    m_Account.mMainRoleName, Global.getModelResPath( m_Account.mWrapId, ( int )m_Account.mJob, m_Account.mGender, getRoleClothLevel() ) );
                        }
                    }
                    // The entry in MyPlayer.mRoles with the same mRoleIndex is replaced in place.
                    // A role with no matching index is not added.
                    if ( MyPlayer.mRoles[i].mRoleIndex == role.mRoleIndex )
                    {
                        MyPlayer.mRoles[i] = role;
                    }
                }
            }

            sortPlayerRoles();

            UIManager.Instance.m_bMainUiChange = true;
            // Only the first visible window in this order is refreshed: strength, then role, then
            // stone. MobStoneUI receives the role list after sortPlayerRoles has run.
            if ( UIManager.Instance.isVisible( "MobStrengthUI" ) )
			{
				MobStrengthUI strengthUI = UIManager.Instance.getwindowui( "MobStrengthUI" ) as MobStrengthUI;
				if ( strengthUI != null )
					strengthUI.UpdateUI();
			}
			else if ( UIManager.Instance.isVisible( "MobRoleUI" ) )
			{
				MobRoleUI roleUI = UIManager.Instance.getwindowui("MobRoleUI") as MobRoleUI;
				if ( roleUI != null )
                {
                    roleUI.SortRoles();
                    roleUI.DisplaySingleRole( role );
                }
			}
			else if ( UIManager.Instance.isVisible( "MobStoneUI" ) )
			{
				MobStoneUI stoneUI = UIManager.Instance.getwindowui("MobStoneUI") as MobStoneUI;
				stoneUI.mRoles = MyPlayer.mRoles; // already sorted
				stoneUI.UpdateSingleRole( role );
			}
		}

        /// <summary>
        /// 聊天
        /// </summary>
        /// <param name="playerIndex"></param>
        /// <param name="type"></param>
        /// <param name="name"></param>
        /// <param name="message">内容</param>
        private void onChat(int playerIndex, int level, int vipLevel, int type, int channel, string name, string message)
        {
            // channel selects the chat stream and type the kind of line within it. Pairs of
            // channel and type not handled below are dropped without any output.
            switch (channel)
            {
                //世界聊天
                case 0:
                    string chanlName="[e5f3f2]<世界>[-]";
                    string otherName=string.Empty;
                    // Within the world channel: 2 is a floating label, 1 a system line, 0 a player
                    // message and 3 a modal message box.
                    switch (type)
                    {
                        case 2:
                            //飘字
                            MessageBoxManager.Instance.MessageLabel(message);
                            break;
                        //系统
                        case 1:
                           	chanlName = "[15f158]<系统>[-]";
                            
                            // A system line with an empty name uses the short onChat overload,
                            // without sender level or VIP details.
                            if (name == string.Empty)
                            {
                                MobChatManager.Instance.onChat(3, chanlName, otherName, message);
                            }
                            else
                            {
                                MobChatManager.Instance.onChat(3, chanlName, name, message, false, playerIndex, level, vipLevel);
                            }
                            break;

                        case 0:
                            otherName=name;
                            MobChatManager.Instance.onChat(0, chanlName, otherName, message, true, playerIndex, level, vipLevel);
                            break;
                        //弹框提示
                        case 3:
                            sMessageBoxInfo boxInfo = new sMessageBoxInfo();
                            boxInfo.text = message;
                            boxInfo.type = MessageBoxType.MB_OkWithoutSel;
                            boxInfo.callback = null;
                            MessageBoxManager.Instance.MessageBox(boxInfo);
                            break;
                    }
                    break;
                //私聊
                case 3:
                    switch (type)
                    {
                        //我发出
                        case 1:
                            // A private message sent by this player is built from a prefix, the
                            // recipient name and the message with a leading verb.
                            string myName = "你对";
                            string sendTo = name;
                            MobChatManager.Instance.onChat(1, myName, sendTo, "说 " + message, true, playerIndex, level, vipLevel);
                            break;
                        //别人发给我
                        case 0:
                            string somebody = name;
                            string sender = "对你说 ";
                            // A received private message uses the overload with two flags, with
                            // the sender's name first.
                            MobChatManager.Instance.onChat(1, somebody, sender, message, false, true, playerIndex, level, vipLevel);
                            break;

                        //对方不在线
                        case 2:

                            string systemName = "[15f158]<系统>[-]";
                            string testmm = string.Empty;
                            // The server's text is replaced by a fixed notice that the recipient
                            // is offline.
                            message = "对方不在线";
                            MobChatManager.Instance.onChat(1, systemName, testmm, message);

                            break;
                    }
                    break;
                //军团聊天
                case 2:
                    string legionName = "[16d8e1]<军团>[-]";
                    string sender2 = name;
                    // Legion lines go to chat category 2, activity lines below to category 4.
                    MobChatManager.Instance.onChat(2, legionName, sender2, message, true, playerIndex, level, vipLevel);

                    break;
                //活动
                case 1:
                    string activityName = "[ffd130]<活动>[-]";
                    string sender1 = name;
                    MobChatManager.Instance.onChat(4, activityName, sender1, message, true, playerIndex, level, vipLevel);
                    break;
                //横向跑马灯
                case 4:
                    MessageBoxManager.Instance.ShowHorseLamp(message);
                    break;

                // 声望达到最高，玩家金币可兑换占卜币提示
                case 6:
                    // Same marquee as channel 4, but with its second argument false.
                    MessageBoxManager.Instance.ShowHorseLamp(message, false);
                    break;
                    
                // 游戏公告
                case 7:
                    // A notice needs exactly five '|'-separated fields in this order: text, button
                    // name, atlas, sprite, UI to open. "a|b|c|d|MobTempVip" opens MobTempVip
                    // directly, and any other fifth field queues the notice. Any other field count
                    // drops the message.
                    string[] arr = message.Split('|');
                    if (arr.Length == 5)
                    {
                        TUINoticeInfo tUINoticeInfo = new TUINoticeInfo();
                        tUINoticeInfo.noticeParam.noticetxt = arr[0];
                        tUINoticeInfo.noticeParam.btnName = arr[1];
                        tUINoticeInfo.noticeParam.atlasname = arr[2];
                        tUINoticeInfo.noticeParam.spritename = arr[3];
                        tUINoticeInfo.noticeParam.openUiName = arr[4];
                        
                        if (tUINoticeInfo.noticeParam.openUiName == "MobTempVip")
                        {
                            UIManager.Instance.OpenUi("MobTempVip", true);
                        }
                        else
                        {
                            // The notice list and the parameter list are appended together so
                            // their entries stay paired by index.
                            MobNoticeUI.matchinfoList.Add(tUINoticeInfo);
                            MobNoticeUI.matchParamList.Add(string.Empty);
                            UIManager.Instance.OpenUiIfNotVisible("MobNoticeUI");
                        }
                    }           
                    break; 

                default:
                    break;
            }
        }
        /// <summary>
        /// 服务器允许物品装备、卸载、交换与拆分是返回正确内容
        /// </summary>
        /// <param name="moveRes"></param>
        private void onMoveItem(ItemMoveInfo moveResult)
        {
            // Item moves are applied by ItemManager once the server accepts them.
            ItemManager.Instance.MoveItemResult( moveResult );
        }

        public void onGetMenu(SMenu menu)
        {
            // The new menu items replace the stored list before the window opens.
            NpcMenuInfo.Instance.m_MenuList = menu.mMenuItems;
            UIManager.Instance.OpenUi("MobNpcMenuUI", false);
        }

        /// <summary>
        /// 编辑选项的回调方法
        /// </summary>
        /// <param name="ok"></param>
        private void onClickMenu(bool ok)
        {
            if (!ok)
            {
            }
        }
        /// <summary>
        /// 打开编辑框
        /// </summary>
        /// <param name="menu"></param>
        private void onOpenMenu(SOpenMenu menu)
        {
            // The NPC's display name comes from the talk-NPC table by mNpcID. The text and items
            // come from the message itself.
            NpcMenuInfo.Instance.m_szName = TalkNpcTable.Instance.mTalkNpc[menu.mNpcID].mName;
            NpcMenuInfo.Instance.m_szTalk = menu.mMessage;
            NpcMenuInfo.Instance.m_MenuList = menu.mMenuItems;
            UIManager.Instance.OpenUi("MobNpcMenuUI", true);
        }
        /// <summary>
        /// 获取任务列表信息
        /// </summary>
        /// <param name="taskList"></param>
        private void onGetTaskList(TaskList taskList)
        {
            // Lists of any other type update neither dictionary, but the main UI is still told
            // that task information changed.
            if (taskList.mTaskListType == (int)TaskListType.CAN_ACCEPT_TASK)
            {
                TasktraceMsg.Instance.UpadteCanAccpetTraceDict(taskList);
            }
            else if (taskList.mTaskListType == (int)TaskListType.ACCEPT_TASK)
            {
                TasktraceMsg.Instance.UpdateCurTaskDict(taskList);
            }
            MainUIBase mainform = UIManager.Instance.getwindowui(UIManager.MAINUI_NAME) as MainUIBase;
            if (mainform != null)
            {
                mainform.TaskInfoChanged();
            }
        }
        /// <summary>
        /// 刷新任务描述
        /// </summary>
        /// <param name="ok"></param>
        /// <param name="info"></param>
        private void onGetTaskExtraInfo(Boolean ok, TaskExtraInfo info)
        {
            // An unsuccessful reply leaves the stored task text and the window untouched.
            if (ok == false)
            {
                return;
            }
            TasktraceMsg.Instance.UpdateTaskExtraInfo(info);
            // The stored description is always updated. The task window is refreshed only while it
            // is visible, and otherwise picks up the stored text when it is shown.
            if (UIManager.Instance.isVisible("MobTaskUI"))
            {
                MobTaskUI taskUI = UIManager.Instance.getwindowui("MobTaskUI") as MobTaskUI;
                if (taskUI != null)
                {
                    taskUI.UpdateOneTaskDesc(info);
                }
            }
        }
        /// <summary>
        /// 删除任务
        /// </summary>
        /// <param name="ok"></param>
        /// <param name="taskID"></param>
        private void onCancelTask(Boolean ok, int taskID)
        {
            // A refused cancel leaves task state and all windows untouched.
            if (ok)
            {
                TasktraceMsg.Instance.OnCancelTask(taskID);
                if (UIManager.Instance.isVisible("TaskUI"))
                {
                    // TaskUI is refreshed only while visible. The main UI is refreshed whenever it
                    // exists.
                    InitTaskUi taskUI = UIManager.Instance.getwindowui("TaskUI") as InitTaskUi;
                    taskUI.CheckUpdate();
                }
                MainUIBase mainform = UIManager.Instance.getwindowui(UIManager.MAINUI_NAME) as MainUIBase;
                if (mainform != null)
                {
                    mainform.TaskInfoChanged();
                }
            }
        }
    }
}
