/*
 * Drives the bag, equipment, fusion, shop and mystery shop screens against the example script's
 * replies. Each test builds a GameRun on an existing role, clicks UI paths with Do, waits for dump
 * text with Until, and checks the request the client sent. GameRun.Int reads an int at a byte
 * offset and Data[n] reads a single byte. Level rises are pushed as S2C_NotifyModified messages
 * and confirmed on the main screen's level label before level-gated steps. The refusal test adds
 * reply rules to the role script and checks both server refusals and the client's own level
 * checks, which send no request at all.
 */
using System;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Jobs 10-13 as a user drives them from the main screen with the example script's replies: the
    /// bag and equipment, item fusion, the shop and buy-back, the mystery shop; and their refusals.
    /// </summary>
    public class BagShopTests
    {
        /// <summary>
        /// Slot takes a slot number and then "/pic", Equip an equipment index, and Tip the tip
        /// window's buttons such as "0equip/0equipbtn".
        /// </summary>
        const string Role = "UIResource/MobRoleUI/Anchor/Panel/";
        const string Slot = Role + "spacePanel/Spaces/space";
        const string Equip = Role + "rolePanel/Equips/space0/equip";
        const string Tip = "UIResource/MobTipsUI/Anchor/Panel/Btns/";
        const string Shop = "UIResource/MobShopUI/Anchor/Panel/";
        const string Magic = "UIResource/MobMagicShopUI/Anchor/Panel/";
        const string Combine = "UIResource/MobCombineUI/Anchor/Panel/";


        /// <summary>From the main screen to the role window with the scripted bag drawn.</summary>
        static void OpenBag(GameRun run)
        {
            run.ToMainScreen();
            run.Do("click UIResource/MobMainUI/Left/Panel/Menu/lvl2_Role/7Equipment");
            // Slot 5's icon serves as the mark that the bag has been drawn, so callers can click
            // any slot right away.
            run.Until(Slot + "5/pic  sprite l1");
        }

        /// <summary>Sells the bag's 精铁 (item 104) from its slot through the tip and the box.</summary>
        static void Sell(GameRun run, string slot)
        {
            run.Do("click " + slot);
            // The 25 shown here is also the buy-back price in the shop test; the sold item's id is
            // the int at byte 1 of C2S_SellItem.
            run.Until("售价 25金币");
            run.Do("click " + Tip + "5sell/5sellbtn");
            run.Until("您确定要出售此物品？");
            run.Do(GameRun.OkButton);
            Assert.Equal(104, GameRun.Int(run.Request("C2S_SellItem"), 1));
        }

        [Fact]
        public void BagItemsAreEquippedUsedSoldAndTheRoleShowsItsEquipment()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                OpenBag(run);
                // Slot 3 holds five of the item that is sold further down.
                Assert.Contains(Slot + "3/num  label \"[daeaee]5[-]\"", run.Do("show"));
                run.Do("click " + Slot + "0/pic");
                run.Until("青铜剑");
                run.Do("click " + Tip + "0equip/0equipbtn");
                // Two ints back to back: bytes 1-4 hold the item id, 101, and bytes 5-8 the next
                // value, here 1.
                ReceivedRequest equip = run.Request("C2S_EquipItem");
                Assert.Equal(101, GameRun.Int(equip, 1));
                Assert.Equal(1, GameRun.Int(equip, 5));
                run.Until("装备成功！");
                // Equipping is followed by a role details query; only its arrival is awaited, not
                // its content.
                run.Request("C2S_GetRoleDetailInfo");

                run.Do("click " + Slot + "4/pic");
                // Clicking the gift first queries its contents, with 1 at byte 1, before the
                // description shows; using it then sends the item id 105.
                Assert.Equal(1, GameRun.Int(run.Request("C2S_GetGiftInfo"), 1));
                run.Until("内含金币和精铁。");
                run.Do("click " + Tip + "8use/8usebtn");
                Assert.Equal(105, GameRun.Int(run.Request("C2S_UseItem"), 1));

                Sell(run, Slot + "3/pic");
                run.Until("出售成功！");

                run.Do("click " + Role + "Btns/sortBtn");
                // Sorting sends a single byte after the first, here 0.
                Assert.Equal(0, run.Request("C2S_SortBag").Data[1]);

                // Level 10 is pushed (9 to 10) and confirmed before the unequip, which the refusal
                // test shows is barred below level 4.
                run.Push("send S2C_NotifyModified i16 9 i32 9 i32 10");
                run.Until("TopLeft/Panel/Level  label \"10\"");
                run.Do("click " + Equip + "2/pic");
                run.Do("click " + Tip + "1unequip/1unequipbtn");
                ReceivedRequest unequip = run.Request("C2S_UnequipItem");
                Assert.Equal(1, GameRun.Int(unequip, 1));
                // Unequip carries the int 1 and then a single byte 0 at byte 5, where equip had a
                // second int.
                Assert.Equal(0, unequip.Data[5]);

                run.Do("click " + Role + "rolePanel/Equips/space0/attrBtn");
                run.Until("Grid/0/job  label \"职业:巫师\"");

                // A pushed item gain opens a notice for the gift; its icon button uses the item,
                // sending a further C2S_UseItem again for 105.
                run.Push("send S2C_NotifyAddItem i32 13 i32 1 i32 105 i32 1 i32 4");
                run.Until("Text  label \"获得新手礼包\"");
                run.Do("click UIResource/MobNoticeUI/Anchor/Panel/btnicon");
                Assert.Equal(105, GameRun.Int(run.Request("C2S_UseItem", 2), 1));
            }
        }

        [Fact]
        public void ShopSellsBuysBackAndTheMoneyFollowsTheServer()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                OpenBag(run);
                run.Push("send S2C_NotifyModified i16 9 i32 9 i32 10");
                run.Until("TopLeft/Panel/Level  label \"10\"");
                run.Do("click " + Role + "Btns/shopBtn");
                // The shop opens with 1 as the 16-bit value at byte 1, the same value the task
                // link sends below.
                Assert.Equal(1, BitConverter.ToInt16(run.Request("C2S_OpenShop").Data, 1));
                run.Until(Shop + "Goods/Grid/0goods/name  label \"[16d8e1]玄铁剑\"");
                Assert.Contains(Shop + "Goods/Grid/2goods/price  label \"[ff7f32]钻石:[-][ffd130]10\"", run.Do("show"));
                run.Do("click " + Shop + "Goods/Grid/0goods/Buy/btnbuy");
                ReceivedRequest buy = run.Request("C2S_BuyItem");
                Assert.Equal(1, GameRun.Int(buy, 1));
                // Goods 1 at byte 1 and 0 as a 16-bit value at byte 5; the refusal script's rule
                // for C2S_BuyItem matches exactly these two values.
                Assert.Equal(0, BitConverter.ToInt16(buy.Data, 5));
                run.Until("MoneyLabel  label \"[e5f3f2]金币 [-][ffd130]200[-]\"");

                // Selling also works from the shop's own bag grid; the 25-gold item becomes the
                // buy-back entry, and buying it back takes the money from 200 to 175.
                Sell(run, Shop + "Packets/Grid/3item/item");
                run.Request("C2S_GetRepurchaseList");
                run.Do("click " + Shop + "huigou");
                run.Until(Shop + "Goods/Grid/0goods/price  label \"金币:[ffd130]25\"");
                run.Do("click " + Shop + "Goods/Grid/0goods/Buy/btnbuy");
                Assert.Equal(0, run.Request("C2S_RepurchaseItem").Data[1]);
                run.Until("MoneyLabel  label \"[e5f3f2]金币 [-][ffd130]175[-]\"");

                run.Do("click " + Shop + "close");
                // The task text carries the link {OpenShop:1}; the label shows only the plain
                // text, and clicking the task sends another C2S_OpenShop with 1.
                run.Push("send S2C_TaskNotify i32 0 u8 0 s16 \"{OpenShop:1}去商店买把剑{}\"");
                run.Until("TaskLabel  label \"去商店买把剑\"");
                run.Do("click UIResource/MobMainUI/TopRight/Panel/TaskTrace/TaskBtn/Task");
                Assert.Equal(1, BitConverter.ToInt16(run.Request("C2S_OpenShop", 2).Data, 1));
                run.Until(Shop + "Goods/Grid/0goods/name");
            }
        }

        [Fact]
        public void MysteryShopSellsGivesTheFreeItemAndRefreshes()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                // The mystery shop needs level 30, as the refusal test's message shows, so level
                // 29 to 30 is pushed first.
                run.Push("send S2C_NotifyModified i16 9 i32 29 i32 30");
                run.Until("TopLeft/Panel/Level  label \"30\"");
                run.Do("click UIResource/MobMainUI/Left/Panel/Menu/Normal");
                run.Until("UIResource/MobDailyUI/Anchor/Panel/Sel4/Obj4");
                run.Do("click UIResource/MobDailyUI/Anchor/Panel/Sel4/Obj4");
                run.Do("click UIResource/MobDailyUI/Anchor/Panel/enterBtn");
                run.Request("C2S_OpenMagicShop");
                run.Until(Magic + "Goods/1/info  label \"[16d8e1]寻宝卡[-]\\n3000金币\"");
                string screen = run.Do("show");
                Assert.Contains(Magic + "Refresh/vip  label \"[f08519]VIP0[-]享有\\n免费刷新剩:[ffd130]1[-]次", screen);
                Assert.Contains(Magic + "Free/Item/info  label \"[FFFFFF]精铁[-]\"", screen);
                Assert.Contains(Magic + "Free/Item/num  label \"X3\"", screen);

                run.Do("click " + Magic + "Goods/0/rect");
                run.Until("玄铁剑");
                run.Do("click " + Tip + "10buy/10buybtn");
                run.Until("确定花费:[f08519]50钻石[-]购买");
                run.Do(GameRun.OkButton);
                ReceivedRequest buy = run.Request("C2S_MagicShopBuyItem");
                // The last int is 501 and the one ending five bytes earlier is 1, with one byte
                // between: for 20 bytes of data they sit at offsets 16 and 11, with byte 15
                // between them.
                Assert.Equal(1, GameRun.Int(buy, buy.Data.Length - 9));
                Assert.Equal(501, GameRun.Int(buy, buy.Data.Length - 4));
                run.Until(Magic + "Goods/0/info  label \"[16d8e1]寻宝卡");

                run.Do("click " + Magic + "Free/receive");
                run.Request("C2S_GetFreeItem");
                run.Until(Magic + "Free/Item/btnTxt  label \"已经领取\"");
                run.Do("click " + Magic + "Refresh/refresh");
                run.Until("确定刷新吗?");
                run.Do(GameRun.OkButton);
                run.Request("C2S_RefreshMagicShop");
                run.Until(Magic + "Goods/0/info  label \"[FFFFFF]精铁[-]\\n200金币\"");
                Assert.Contains(Magic + "Goods/0/num  label \"X10\"", run.Do("show"));
            }
        }

        [Fact]
        public void FusionShowsWhatItNeedsAndFusesTheWornItemWithThePaper()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                OpenBag(run);
                run.Do("click " + Slot + "2/pic");
                run.Do("click " + Tip + "3combine/3combinebtn");
                ReceivedRequest info = run.Request("C2S_GetCombineItemInfo");
                // The fusion query sends -1 and then the item id 103; the later C2S_CombineItem
                // carries 5001 and 103 with byte 9 set to 1, where the refusal test's diamond
                // retry sends 2.
                Assert.Equal(-1, GameRun.Int(info, 1));
                Assert.Equal(103, GameRun.Int(info, 5));
                // Material counts appear as have/need between color tags, here 5 of 5, and the
                // worn sword as 1/1.
                string screen = run.Until(Combine + "Materials/item0/text  label \"[FFFFFF]精铁[-]\\n[ffcf00]5/[-][ffcff0]5[-]\"");
                Assert.Contains(Combine + "Equip/item/itemname  label \"[15f158]青铜剑[-]\\n[ffcf00]1/1[-]\"", screen);
                Assert.Contains(Combine + "Target/text  label \"[16d8e1]玄铁剑", screen);
                run.Do("click " + Combine + "comBtn");
                ReceivedRequest combine = run.Request("C2S_CombineItem");
                Assert.Equal(5001, GameRun.Int(combine, 1));
                Assert.Equal(103, GameRun.Int(combine, 5));
                Assert.Equal(1, combine.Data[9]);
                run.Until("恭喜您成功合成了玄铁剑！");
            }
        }

        [Fact]
        public void RefusalsOfTheBagFusionAndShops()
        {
            // Replies that override the example script: fusion answered with code 5, buying goods
            // 1 at index 0 answered with 2, and any unequip answered with byte 0, int 1 and byte
            // 0.
            string refusals = "on C2S_CombineItem\n  send S2C_CombineItem i32 5001 i32 103 u8 5\n"
                + "on C2S_BuyItem i32 1 i16 0\n  send S2C_BuyItem u8 2\n"
                + "on C2S_UnequipItem\n  send S2C_UnequipItem u8 0 i32 1 u8 0\n";
            using (GameRun run = new GameRun(GameRun.ExistingRole(refusals)))
            {
                run.ToMainScreen();
                run.Do("click UIResource/MobMainUI/Left/Panel/Menu/Normal");
                run.Until("UIResource/MobDailyUI/Anchor/Panel/Sel4/Obj4");
                run.Do("click UIResource/MobDailyUI/Anchor/Panel/Sel4/Obj4");
                run.Do("click UIResource/MobDailyUI/Anchor/Panel/enterBtn");
                // The mystery shop refuses below level 30 without sending C2S_OpenMagicShop, as
                // the last assertion checks.
                run.Until("等级不足30级");
                run.Do("click UIResource/MobDailyUI/Anchor/Panel/closeBtn");

                // Here the bag is reached through the head image rather than the menu.
                run.Do("click UIResource/MobMainUI/TopLeft/Panel/HeadImg");
                run.Until(Slot + "5/pic  sprite l1");
                run.Do("click " + Slot + "1/pic");
                run.Do("click " + Tip + "0equip/0equipbtn");
                run.Until("等级不足！该装备30级才能装备");
                run.Do("click " + Equip + "2/pic");
                run.Do("click " + Tip + "1unequip/1unequipbtn");
                run.Until("等级不足4级，无法卸下装备");
                run.Do("click " + Role + "Btns/shopBtn");
                run.Until("等级不足7级，商店还未开启");
                // Unequip below level 4 and the shop below level 7 are refused before any request
                // is sent, so neither name appears among the server's received requests.
                Assert.DoesNotContain(run.Server.Requests, r => r.Key == "C2S_UnequipItem" || r.Key == "C2S_OpenShop");
                run.Push("send S2C_NotifyModified i16 9 i32 9 i32 10");
                run.Until("TopLeft/Panel/Level  label \"10\"");
                run.Do("click " + Equip + "2/pic");
                run.Do("click " + Tip + "1unequip/1unequipbtn");
                // At level 10 the unequip request is sent, and the scripted reply makes the client
                // report a full bag.
                run.Until("背包已满！");

                run.Do("click " + Slot + "2/pic");
                run.Do("click " + Tip + "3combine/3combinebtn");
                run.Until(Combine + "Materials/item0/text");
                run.Do("click " + Combine + "comBtn");
                // The reply with code 5 first shows the shortage, then offers to spend diamonds;
                // accepting sends a second C2S_CombineItem with byte 9 set to 2 where the first
                // carried 1.
                run.Until("材料不足，合成失败！");
                run.Until("您的材料不足，你是否花费[-][15f158]0钻石");
                run.Do(GameRun.OkButton);
                Assert.Equal(2, run.Request("C2S_CombineItem", 2).Data[9]);
                run.Until("恭喜您成功合成了玄铁剑！");

                run.Push("send S2C_OpenShop i32 1 u8 3 i32 0 i32 2 i32 800 u8 1 i32 -1 i32 -1 i32 1 i32 12 i32 1 i32 20 u8 1 i32 -1 i32 -1 i32 5 i32 15 i32 1 i32 10 u8 2 i32 -1 i32 -1 i32 1");
                // The pushed S2C_OpenShop replaces the shop's contents; waiting for the 2goods
                // button ensures the new list is drawn before buying.
                run.Until(Shop + "Goods/Grid/2goods/Buy/btnbuy");
                run.Do("click " + Shop + "Goods/Grid/0goods/Buy/btnbuy");
                run.Until("金币不足，首次充值100钻石即可马上升级到VIP1");
                run.Do(GameRun.OkButton);
                run.Do("click " + Shop + "Goods/Grid/2goods/Buy/btnbuy");
                run.Until("钻石不足，是否进入充值界面获取钻石？");
                // Neither refused purchase changes the money label, which still reads 1000.
                Assert.Contains(Shop + "MoneyLabel  label \"[e5f3f2]金币 [-][ffd130]1000[-]\"", run.Do("show"));
                Assert.DoesNotContain(run.Server.Requests, r => r.Key == "C2S_OpenMagicShop");
            }
        }
    }
}
