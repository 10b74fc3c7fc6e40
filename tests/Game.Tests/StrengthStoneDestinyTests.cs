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
        const string Strength = "UIResource/MobStrengthUI/Anchor/Panel/";
        const string OkButton = "click UIResource/MobMessageBoxUI/Anchor/Panel/Downs/Ok/okBtn";

        static int Int(ReceivedRequest request, int offset)
        {
            return BitConverter.ToInt32(request.Data, offset);
        }

        [Fact]
        public void StrengthenShowsTheNextLevelThenTheNewLevelMoneyAndCooldownWhichGoldClears()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                run.Do("click UIResource/MobMainUI/Left/Panel/Menu/lvl2_Role/2Enhance");
                string screen = run.Until("[ffd130]200 金币");
                Assert.Contains("0equipgrid/0eq/name  label \"[15f158]青铜剑\\n普通1星[-]\"", screen);
                Assert.Contains("普通攻击[-][d4d532]+150(+30)", screen);
                Assert.Equal(5001, Int(run.Request("C2S_GetStrengthenItemInfo"), 1));

                run.Do("click " + Strength + "btn_qianghua");
                ReceivedRequest strengthen = run.Request("C2S_StrengthenItem");
                Assert.Equal(new byte[] { 0x89, 0x13, 0, 0, 0, 0 }, strengthen.Data[1..]);
                screen = run.Until("青铜剑\\n普通2星[-]");
                Assert.Contains("RoleMoney  label \"[daeaee]金币：800[-]\"", screen);
                run.Until("StrengthLabel  label \"[ff0000]00:0");

                // No strengthen left: the button offers to clear the cooldown with gold.
                run.Do("click " + Strength + "btn_qianghua");
                run.Until("清除强化冷却时间？");
                run.Do(OkButton);
                Assert.Equal(6, BitConverter.ToInt16(run.Request("C2S_UseGoldMoney").Data, 1));
                run.Until("清理成功！");
                run.Until("StrengthLabel  label \"强 化\"");
            }
        }

        [Fact]
        public void RefusalsShowTheirMessages()
        {
            string before =
                "on C2S_GetStrengthenItemInfo\n  send S2C_GetStrengthenItemInfo i32 0 i32 -1 i32 0 i32 0 i16 0 u8 9 i32 0 u8 9\n" +
                "on C2S_StrengthenItem\n  send S2C_StrengthenItem u8 6\n" +
                "on C2S_StrengthenItem\n  send S2C_StrengthenItem u8 8\n  send S2C_GetStrengthenItemColddown i32 60 u8 0\n" +
                "on C2S_UseGoldMoney i16 6\n  send S2C_UseGoldMoney i16 6 u8 2\n";
            using (GameRun run = new GameRun(GameRun.ExistingRole(before)))
            {
                run.ToMainScreen();
                run.Do("click UIResource/MobMainUI/Left/Panel/Menu/lvl2_Role/2Enhance");
                run.Until("已经强化到最高等级了！");
                run.Do("click " + Strength + "btn_qianghua");
                run.Until("强化失败，请先清除强化冷却时间！");
                run.Do("wait 0.5");
                run.Do("click " + Strength + "btn_qianghua");
                run.Until("强化已达上限，强化失败！");
                run.Do("click " + Strength + "btn_qianghua");
                run.Until("清除强化冷却时间？");
                run.Do(OkButton);
                run.Until("钻石不足，是否进入充值界面获取钻石？");
            }
        }
    }
}
