/*
 * Covers the strengthen, stone and destiny windows from the main screen. Each test walks the menus
 * with GameRun, checks the requests the client sends, and checks the labels it draws from the
 * ExistingRole replies. Byte payloads are compared from index 1 on, the same offset GameRun.Int
 * reads from. The refusal test puts its own rules in front of the role script, and every request
 * sends a code the client must turn into its message. Gated features rely on ReachLevel25 or a
 * pushed VIP change before their buttons are clicked.
 */
using System;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Jobs 14-16 from the main screen: equipment strengthen, gem stones, destiny; and their refusals.
    /// </summary>
    public class StrengthStoneDestinyTests
    {
        /// <summary>
        /// Shared path prefix of the strengthen window's controls.
        /// </summary>
        const string Strength = "UIResource/MobStrengthUI/Anchor/Panel/";

        /// <summary>The server raises the main role to level 25, where summoning opens.</summary>
        static void ReachLevel25(GameRun run)
        {
            // Pushes a change of field 9 from 24 to 25. Waiting for the Level label makes sure the
            // client has applied it before any level-gated button is clicked.
            run.Server.Push(ReplyScript.BuildMessage("send S2C_NotifyModified i16 9 i32 24 i32 25"));
            run.Until("Level  label \"25\"");
        }

        [Fact]
        public void StrengthenShowsTheNextLevelThenTheNewLevelMoneyAndCooldownWhichGoldClears()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                run.Do("click UIResource/MobMainUI/Left/Panel/Menu/lvl2_Role/2Enhance");
                // Waits for the cost label, which also means the item grid and attribute preview
                // have been drawn.
                string screen = run.Until("[ffd130]200 金币");
                Assert.Contains("0equipgrid/0eq/name  label \"[15f158]青铜剑\\n普通1星[-]\"", screen);
                Assert.Contains("普通攻击[-][d4d532]+150(+30)", screen);
                // The info request carries item 5001 after its first byte; the stone window later
                // asks for the same id.
                Assert.Equal(5001, GameRun.Int(run.Request("C2S_GetStrengthenItemInfo"), 1));

                run.Do("click " + Strength + "btn_qianghua");
                ReceivedRequest strengthen = run.Request("C2S_StrengthenItem");
                // Data[1..] skips the first byte, and the rest is compared as raw bytes.
                Assert.Equal(new byte[] { 0x89, 0x13, 0, 0, 0, 0 }, strengthen.Data[1..]);
                screen = run.Until("青铜剑\\n普通2星[-]");
                Assert.Contains("RoleMoney  label \"[daeaee]金币：800[-]\"", screen);
                Assert.DoesNotContain("普通1星", screen);
                // Only the red start of the timer is matched, so the exact time left does not
                // matter.
                run.Until("StrengthLabel  label \"[ff0000]00:0");

                // No strengthen left: the button offers to clear the cooldown with gold.
                run.Do("click " + Strength + "btn_qianghua");
                run.Until("清除强化冷却时间？");
                run.Do(GameRun.OkButton);
                // Clearing the cooldown sends gold-money kind 6 as a 16-bit value after the first
                // byte; the refusal test answers this same kind with code 2.
                Assert.Equal(6, BitConverter.ToInt16(run.Request("C2S_UseGoldMoney").Data, 1));
                run.Until("清理成功！");
                run.Until("StrengthLabel  label \"强 化\"");
            }
        }

        [Fact]
        public void StonesInlayRemoveCombineSellAndRecast()
        {
            const string Stone = "UIResource/MobStoneUI/Anchor/Panel/";
            const string Combine = "UIResource/MobStoneCombineUI/Anchor/Panel/";
            const string Recast = "UIResource/MobStoneRecastUI/Anchor/Panel/";
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                run.Do("click UIResource/MobMainUI/Left/Panel/Menu/lvl2_Role/3Stone");
                run.Until("Hole0/desc  label \"普攻\\n插槽\"");
                // The stone window asks about the same item 5001 as the strengthen window.
                Assert.Equal(5001, GameRun.Int(run.Request("C2S_GetEquipStoneInfo"), 1));

                // Inlay: the empty slot opens the picker of the stones that fit.
                run.Do("click " + Stone + "Holes/Hole0/hole0");
                run.Until("Child/row1/name  label \"一级力量星石\"");
                // The wait above was on row1's name only to be sure the picker is filled; row0's
                // select button does the inlay.
                run.Do("click " + Stone + "Child/row0/selHole0");
                ReceivedRequest equip = run.Request("C2S_EquipStone");
                Assert.Equal(new byte[] { 0x89, 0x13, 0, 0, 0x59, 0x1b, 0, 0, 0, 0 }, equip.Data[1..]);
                run.Until("Hole0/attriname  label \"[ffcf00]一级力量星石[-]\\n普通攻击[ffd130]+30[-]([15f158]+10[-])\"");

                // Remove, after the confirmation.
                run.Do("click " + Stone + "Holes/Hole0/hole0");
                run.Until("你确定要卸下星石？");
                run.Do(GameRun.OkButton);
                Assert.Equal(new byte[] { 0x89, 0x13, 0, 0, 0, 0 }, run.Request("C2S_UnequipStone").Data[1..]);
                run.Until("Hole0/desc  label \"普攻\\n插槽\"");

                // Combine two stones, then sell one.
                run.Do("click " + Stone + "combineBtn");
                run.Until("page0/space1/name  label \"[ffcf00]一级力量星石\"");
                run.Do("click " + Combine + "Bag/Pages/page0/space0/bg");
                run.Do("click " + Combine + "Bag/Pages/page0/space1/bg");
                run.Until("已选星石数量：[ffd130]2[-]");
                // Request is called with 2 to get the compose-info request sent once both stones
                // are selected.
                Assert.Equal(new byte[] { 2, 0, 0, 0, 0x59, 0x1b, 0, 0, 0x5a, 0x1b, 0, 0 }, run.Request("C2S_GetStoneComposeInfo", 2).Data[1..]);
                run.Do("click " + Combine + "combineBtn");
                // The compose request carries 2 at offset 1, matching the selected-count label.
                Assert.Equal(2, GameRun.Int(run.Request("C2S_ComposeStone"), 1));
                run.Until("Desc  label \"[15f158]二级力量星石\"");
                // Lets the compose result settle before the bag is clicked again for the sale.
                run.Do("wait 1");
                run.Do("click " + Combine + "Bag/Pages/page0/space0/bg");
                run.Do("click " + Combine + "sellBtn");
                // The sale confirmation shows its price before OK sends C2S_SellStone.
                run.Until("[ffd130]10000[-]金币");
                run.Do(GameRun.OkButton);
                Assert.Equal(new byte[] { 1, 0, 0, 0, 0x59, 0x1b, 0, 0 }, run.Request("C2S_SellStone").Data[1..]);
                run.Until("出售成功");

                // Recast a stone for free.
                run.Do("click " + Combine + "stoneRecastBtn");
                run.Until("MobStoneRecastUI/Anchor/Panel/Bag/Pages/page0/space0/name  label \"[ffcf00]一级力量星石\"");
                run.Do("click " + Recast + "Bag/Pages/page0/space0/bg");
                // With one free recast shown, the recast button sends its request directly, with
                // no gold confirmation in between.
                run.Until("免费重铸次数：[ffd130]1");
                run.Do("click " + Recast + "RecastInfo/recastBtn");
                Assert.Equal(new byte[] { 0x59, 0x1b, 0, 0, 1 }, run.Request("C2S_RecastingStone").Data[1..]);
                string screen = run.Until("星石重铸成功");
                // The recast stone comes back as a different kind, seen in the item name.
                Assert.Contains("ItemName  label \"[ffcf00]一级绝技星石\"", screen);
            }
        }

        [Fact]
        public void DestinyEquipUpgradeRemoveConvertAndSummon()
        {
            const string Bag = "UIResource/MobDestinyBagUI/Anchor/Panel/";
            const string Slot = Bag + "Roles/Pages/space0/equip0/pic";
            const string Tips = "click UIResource/MobTipsUI/Anchor/Panel/Btns/";
            const string Summon = "UIResource/MobGetDestinyUI/Anchor/Panel/";
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                run.Do("click UIResource/MobMainUI/Left/Panel/Menu/lvl2_Role/2Destiny");
                run.Until("space0/space1/name  label \"[15f158]星尘石[-]\"");
                // The detail request asks with -1, and the slot that opens at level 30 is drawn as
                // locked.
                Assert.Equal(-1, GameRun.Int(run.Request("C2S_GetRoleDestinyDetail"), 1));
                Assert.Contains("equip2/equiplevel  label \"[cd1926]30级\\n开启\"", run.Do("show"));

                // Equip the bag's 白羊之星 from its tip.
                run.Do("click " + Bag + "Bag/Pages/space0/space0/pic");
                // The convert label only confirms that the tip has opened before its equip button
                // is clicked.
                run.Until("Btns/4change/Label  label \"转化\"");
                run.Do(Tips + "0equip/0equipbtn");
                Assert.Equal(new byte[] { 0x41, 0x1f, 0, 0, 1, 0, 0, 0, 255 }, run.Request("C2S_EquipDestiny").Data[1..]);
                // Sprite 7211 in slot 0 marks the worn destiny; the refusal test waits for the
                // same sprite.
                run.Until("equip0/pic  sprite 7211");

                // Upgrade it, then take it off.
                run.Do("click " + Slot);
                run.Until("Btns/2upgrade/Label  label \"升级\"");
                run.Do(Tips + "2upgrade/2upgradebtn");
                // The upgrade carries 8001, the id the refusal test's detail reply also gives the
                // worn destiny.
                Assert.Equal(8001, GameRun.Int(run.Request("C2S_UpgradeDestiny"), 1));
                run.Until("升级成功");
                run.Do("click " + Slot);
                run.Until("白羊之星\\n2星");
                run.Do(Tips + "1unequip/1unequipbtn");
                Assert.Equal(new byte[] { 1, 0, 0, 0, 0 }, run.Request("C2S_UnequipDestiny").Data[1..]);
                // Mob_SpaceBoard is the picture of an empty slot.
                run.Until("equip0/pic  sprite Mob_SpaceBoard");

                // Convert the 星尘石 into star power.
                run.Until("space0/space1/name  label \"[15f158]星尘石[-]\"");
                run.Do("click " + Bag + "Bag/Pages/space0/space1/pic");
                run.Until("Btns/4change/Label");
                run.Do(Tips + "4change/4changebtn");
                Assert.Equal(new byte[] { 0x42, 0x1f, 0, 0, 1 }, run.Request("C2S_DestroyDestiny").Data[1..]);
                // The 20 star power must appear both in the message and in the bag's star-power
                // label.
                run.Until("转化成功，获得20点星力");
                run.Until("numberLabel  label \"[ff7200]星力 20[-]\"");

                // Summon, from level 25; closing the window picks the summoned destinies up.
                ReachLevel25(run);
                run.Do("click " + Bag + "getBtn");
                run.Until("Npc  label \"[daeaee]白羊座[-]\\n[daeaee]费用：[-][15f158]1000[-]\"");
                run.Do("click " + Summon + "npcBtn");
                run.Request("C2S_ComposeDestiny");
                run.Until("你获得了[15f158]白羊之星");
                // After a summon the window moves on to the next sign, and the summoned star is
                // listed among the window's spaces.
                string screen = run.Until("Npc  label \"[15f158]金牛座");
                Assert.Contains("Spaces/Pages/space0/space0/name  label \"[15f158]白羊之星[-]\"", screen);

                // At VIP 4 gold summons 狮子座 at once.
                run.Server.Push(ReplyScript.BuildMessage("send S2C_NotifyModified i16 22 i32 4 i32 4"));
                run.Do("click " + Summon + "npcBtn");
                run.Until(Summon + "Ib/ibBtn");
                run.Do("click " + Summon + "Ib/ibBtn");
                run.Until("您是否确定使用200点钻石召唤 狮子座?");
                run.Do(GameRun.OkButton);
                // Gold summoning sends gold-money kind 11, where clearing the strengthen cooldown
                // sends 6.
                Assert.Equal(11, BitConverter.ToInt16(run.Request("C2S_UseGoldMoney").Data, 1));
                run.Until("召唤成功");
                run.Until("Npc  label \"[ff7200]狮子座");
                run.Do("click " + Summon + "closeBtn");
                // Closing the summon window sends C2S_PickupDestiny and returns to the bag window.
                Assert.Equal(new byte[] { 255, 255, 255, 255, 0 }, run.Request("C2S_PickupDestiny").Data[1..]);
                run.Until("MobDestinyBagUI/Anchor/Panel/getBtn");
            }
        }

        [Fact]
        public void RefusalsShowTheirMessages()
        {
            // Every request gets a refusal code. The two C2S_StrengthenItem rules are expected to
            // answer the first and second strengthen in turn, first with code 6, then with code 8
            // plus a cooldown reply of 60. The destiny detail reply describes a role that already
            // wears destiny 8001.
            string before =
                "on C2S_GetStrengthenItemInfo\n  send S2C_GetStrengthenItemInfo i32 0 i32 -1 i32 0 i32 0 i16 0 u8 9 i32 0 u8 9\n" +
                "on C2S_StrengthenItem\n  send S2C_StrengthenItem u8 6\n" +
                "on C2S_StrengthenItem\n  send S2C_StrengthenItem u8 8\n  send S2C_GetStrengthenItemColddown i32 60 u8 0\n" +
                "on C2S_UseGoldMoney i16 6\n  send S2C_UseGoldMoney i16 6 u8 2\n" +
                "on C2S_EquipStone\n  send S2C_EquipStone u8 7 i32 5001\n" +
                "on C2S_ComposeStone\n  send S2C_ComposeStone u8 3 i32 0 i32 0 i32 0\n" +
                "on C2S_RecastingStone\n  send S2C_RecastingStone u8 2 i32 0 i32 0 i32 0\n" +
                "on C2S_GetRoleDestinyDetail i32 -1\n  send S2C_GetRoleDestinyDetail u8 1 i32 1 u8 2 u8 4 u8 1 i32 8001 i32 7 i32 101 u16 1 u16 0 u16 0 u8 0 u8 0 u8 1 u8 1 u8 30 u8 40\n" +
                "on C2S_EquipDestiny\n  send S2C_EquipDestiny u8 2\n" +
                "on C2S_UpgradeDestiny\n  send S2C_UpgradeDestiny u8 2 i32 8001\n" +
                "on C2S_ComposeDestiny\n  send S2C_ComposeDestiny u8 2 i32 0 u8 0 i32 0\n";
            using (GameRun run = new GameRun(GameRun.ExistingRole(before)))
            {
                run.ToMainScreen();
                run.Do("click UIResource/MobMainUI/Left/Panel/Menu/lvl2_Role/2Enhance");
                // The strengthen info reply alone is enough to show the max-level message as the
                // window opens.
                run.Until("已经强化到最高等级了！");
                run.Do("click " + Strength + "btn_qianghua");
                // The first strengthen gets code 6, which must show the clear-cooldown-first
                // message.
                run.Until("强化失败，请先清除强化冷却时间！");
                // Lets half a second of run time pass before the next click.
                run.Do("wait 0.5");
                run.Do("click " + Strength + "btn_qianghua");
                // The second strengthen gets code 8. The cooldown reply that follows means the
                // next click offers to clear the cooldown.
                run.Until("强化已达上限，强化失败！");
                run.Do("click " + Strength + "btn_qianghua");
                run.Until("清除强化冷却时间？");
                run.Do(GameRun.OkButton);
                // Kind 6 answered with code 2 must show the not-enough-diamonds box; Cancel closes
                // it without opening the recharge screen.
                run.Until("钻石不足，是否进入充值界面获取钻石？");
                run.Do("click UIResource/MobMessageBoxUI/Anchor/Panel/Downs/Cancel/cancelBtn");
                run.Do("click " + Strength + "btn_close");

                const string Stone = "UIResource/MobStoneUI/Anchor/Panel/";
                run.Do("click UIResource/MobMainUI/Left/Panel/Menu/lvl2_Role/3Stone");
                run.Until("Hole0/desc  label \"普攻\\n插槽\"");
                run.Do("click " + Stone + "Holes/Hole0/hole0");
                run.Do("click " + Stone + "Child/row0/selHole0");
                // EquipStone code 7 must show the slot-error message.
                run.Until("插槽错误");
                run.Do("click " + Stone + "combineBtn");
                run.Until("page0/space1/name  label \"[ffcf00]一级力量星石\"");
                run.Do("click UIResource/MobStoneCombineUI/Anchor/Panel/Bag/Pages/page0/space0/bg");
                run.Do("click UIResource/MobStoneCombineUI/Anchor/Panel/combineBtn");
                // With a single stone selected, compose code 3 must show the not-enough-money
                // message.
                run.Until("金币不足，无法合成");
                run.Do("click UIResource/MobStoneCombineUI/Anchor/Panel/stoneRecastBtn");
                run.Until("MobStoneRecastUI/Anchor/Panel/Bag/Pages/page0/space0/name");
                run.Do("click UIResource/MobStoneRecastUI/Anchor/Panel/Bag/Pages/page0/space0/bg");
                run.Do("click UIResource/MobStoneRecastUI/Anchor/Panel/RecastInfo/recastBtn");
                // Recast code 2 must show the not-enough-diamonds text.
                run.Until("钻石不足[-]");

                const string Bag = "UIResource/MobDestinyBagUI/Anchor/Panel/";
                run.Do("click UIResource/MobMainUI/Left/Panel/Menu/lvl2_Role/2Destiny");
                // The detail reply from the rules above makes slot 0 show the worn destiny's
                // sprite.
                run.Until("equip0/pic  sprite 7211");
                run.Do("click " + Bag + "changegreenbtn");
                // One-key convert is refused with the VIP1-or-level-40 message.
                run.Until("一键转化需要VIP1或者40级以上才能使用");
                run.Do("click " + Bag + "getBtn");
                // At this point the level is still below 25, so the summon button is refused.
                run.Until("等级不足25级，无法占卜。");
                run.Do("click " + Bag + "Bag/Pages/space0/space0/pic");
                run.Do("click UIResource/MobTipsUI/Anchor/Panel/Btns/0equip/0equipbtn");
                // EquipDestiny code 2 must say that a destiny of this kind is already worn.
                run.Until("你已经装备了此类命格！");
                run.Do("click " + Bag + "Roles/Pages/space0/equip0/pic");
                run.Do("click UIResource/MobTipsUI/Anchor/Panel/Btns/2upgrade/2upgradebtn");
                // UpgradeDestiny code 2 must say that star power is short.
                run.Until("星力不足");
                ReachLevel25(run);
                run.Do("click " + Bag + "getBtn");
                run.Until("MobGetDestinyUI/Anchor/Panel/npcBtn");
                run.Do("click UIResource/MobGetDestinyUI/Anchor/Panel/onekeyStar");
                // Once the summon window is open, the one-key button is refused with the
                // VIP4-or-level-50 message.
                run.Until("需要VIP4或者50级以上才能使用");
                run.Do("click UIResource/MobGetDestinyUI/Anchor/Panel/npcBtn");
                // ComposeDestiny code 2 must show the not-enough-money message with its recharge
                // hint.
                run.Until("金币不足，首次充值100钻石");
            }
        }
    }
}
