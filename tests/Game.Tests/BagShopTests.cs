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
        const string Role = "UIResource/MobRoleUI/Anchor/Panel/";
        const string Slot = Role + "spacePanel/Spaces/space";
        const string Equip = Role + "rolePanel/Equips/space0/equip";
        const string Tip = "UIResource/MobTipsUI/Anchor/Panel/Btns/";
        const string Shop = "UIResource/MobShopUI/Anchor/Panel/";
        const string Magic = "UIResource/MobMagicShopUI/Anchor/Panel/";
        const string OkButton = "click UIResource/MobMessageBoxUI/Anchor/Panel/Downs/Ok/okBtn";

        static int Int(ReceivedRequest request, int offset)
        {
            return BitConverter.ToInt32(request.Data, offset);
        }

        static void Push(GameRun run, string send)
        {
            run.Server.Push(ReplyScript.BuildMessage(send));
        }

        /// <summary>From the main screen to the role window with the scripted bag drawn.</summary>
        static void OpenBag(GameRun run)
        {
            run.ToMainScreen();
            run.Do("click UIResource/MobMainUI/Left/Panel/Menu/lvl2_Role/7Equipment");
            run.Until(Slot + "5/pic  sprite l1");
        }

        /// <summary>Sells the bag's 精铁 (item 104) from its slot through the tip and the box.</summary>
        static void Sell(GameRun run, string slot)
        {
            run.Do("click " + slot);
            run.Until("售价 25金币");
            run.Do("click " + Tip + "5sell/5sellbtn");
            run.Until("您确定要出售此物品？");
            run.Do(OkButton);
            Assert.Equal(104, Int(run.Request("C2S_SellItem"), 1));
        }

        [Fact]
        public void BagItemsAreEquippedUsedSoldAndTheRoleShowsItsEquipment()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                OpenBag(run);
                Assert.Contains(Slot + "3/num  label \"[daeaee]5[-]\"", run.Do("show"));
                run.Do("click " + Slot + "0/pic");
                run.Until("青铜剑");
                run.Do("click " + Tip + "0equip/0equipbtn");
                ReceivedRequest equip = run.Request("C2S_EquipItem");
                Assert.Equal(101, Int(equip, 1));
                Assert.Equal(1, Int(equip, 5));
                run.Until("装备成功！");
                run.Request("C2S_GetRoleDetailInfo");

                run.Do("click " + Slot + "4/pic");
                Assert.Equal(1, Int(run.Request("C2S_GetGiftInfo"), 1));
                run.Until("内含金币和精铁。");
                run.Do("click " + Tip + "8use/8usebtn");
                Assert.Equal(105, Int(run.Request("C2S_UseItem"), 1));

                Sell(run, Slot + "3/pic");
                run.Until("出售成功！");

                run.Do("click " + Role + "Btns/sortBtn");
                Assert.Equal(0, run.Request("C2S_SortBag").Data[1]);

                Push(run, "send S2C_NotifyModified i16 9 i32 9 i32 10");
                run.Until("TopLeft/Panel/Level  label \"10\"");
                run.Do("click " + Equip + "2/pic");
                run.Do("click " + Tip + "1unequip/1unequipbtn");
                ReceivedRequest unequip = run.Request("C2S_UnequipItem");
                Assert.Equal(1, Int(unequip, 1));
                Assert.Equal(0, unequip.Data[5]);

                run.Do("click " + Role + "rolePanel/Equips/space0/attrBtn");
                run.Until("Grid/0/job  label \"职业:巫师\"");

                Push(run, "send S2C_NotifyAddItem i32 13 i32 1 i32 105 i32 1 i32 4");
                run.Until("Text  label \"获得新手礼包\"");
                run.Do("click UIResource/MobNoticeUI/Anchor/Panel/btnicon");
                Assert.Equal(105, Int(run.Request("C2S_UseItem", 2), 1));
            }
        }

        [Fact]
        public void ShopSellsBuysBackAndTheMoneyFollowsTheServer()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                OpenBag(run);
                Push(run, "send S2C_NotifyModified i16 9 i32 9 i32 10");
                run.Until("TopLeft/Panel/Level  label \"10\"");
                run.Do("click " + Role + "Btns/shopBtn");
                Assert.Equal(1, BitConverter.ToInt16(run.Request("C2S_OpenShop").Data, 1));
                run.Until(Shop + "Goods/Grid/0goods/name  label \"[16d8e1]玄铁剑\"");
                Assert.Contains(Shop + "Goods/Grid/2goods/price  label \"[ff7f32]钻石:[-][ffd130]10\"", run.Do("show"));
                run.Do("click " + Shop + "Goods/Grid/0goods/Buy/btnbuy");
                ReceivedRequest buy = run.Request("C2S_BuyItem");
                Assert.Equal(1, Int(buy, 1));
                Assert.Equal(0, BitConverter.ToInt16(buy.Data, 5));
                run.Until("MoneyLabel  label \"[e5f3f2]金币 [-][ffd130]200[-]\"");

                Sell(run, Shop + "Packets/Grid/3item/item");
                run.Request("C2S_GetRepurchaseList");
                run.Do("click " + Shop + "huigou");
                run.Until(Shop + "Goods/Grid/0goods/price  label \"金币:[ffd130]25\"");
                run.Do("click " + Shop + "Goods/Grid/0goods/Buy/btnbuy");
                Assert.Equal(0, run.Request("C2S_RepurchaseItem").Data[1]);
                run.Until("MoneyLabel  label \"[e5f3f2]金币 [-][ffd130]175[-]\"");
            }
        }

        [Fact]
        public void MysteryShopSellsGivesTheFreeItemAndRefreshes()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                Push(run, "send S2C_NotifyModified i16 9 i32 29 i32 30");
                run.Until("TopLeft/Panel/Level  label \"30\"");
                run.Do("click UIResource/MobMainUI/Left/Panel/Menu/Normal");
                run.Until("UIResource/MobDailyUI/Anchor/Panel/Sel4/Obj4");
                run.Do("click UIResource/MobDailyUI/Anchor/Panel/Sel4/Obj4");
                run.Do("click UIResource/MobDailyUI/Anchor/Panel/enterBtn");
                run.Request("C2S_OpenMagicShop");
                run.Until(Magic + "Goods/1/info  label \"[16d8e1]寻宝卡[-]\\n3000金币\"");
                Assert.Contains(Magic + "Refresh/vip  label \"[f08519]VIP0[-]享有\\n免费刷新剩:[ffd130]1[-]次", run.Do("show"));

                run.Do("click " + Magic + "Goods/0/rect");
                run.Until("玄铁剑");
                run.Do("click " + Tip + "10buy/10buybtn");
                run.Until("确定花费:[f08519]50钻石[-]购买");
                run.Do(OkButton);
                ReceivedRequest buy = run.Request("C2S_MagicShopBuyItem");
                Assert.Equal(1, Int(buy, buy.Data.Length - 9));
                Assert.Equal(501, Int(buy, buy.Data.Length - 4));
                run.Until(Magic + "Goods/0/info  label \"[16d8e1]寻宝卡");

                run.Do("click " + Magic + "Free/receive");
                run.Request("C2S_GetFreeItem");
                run.Do("click " + Magic + "Refresh/refresh");
                run.Until("确定刷新吗?");
                run.Do(OkButton);
                run.Request("C2S_RefreshMagicShop");
                run.Until(Magic + "Goods/0/info  label \"[FFFFFF]精铁[-]\\n200金币\"");
                Assert.Contains(Magic + "Goods/0/num  label \"X10\"", run.Do("show"));
            }
        }
    }
}
