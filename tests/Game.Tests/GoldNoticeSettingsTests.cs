using System;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 41-44: recharge and VIP, spending gold, notices and mail, settings and feedback.</summary>
    public class GoldNoticeSettingsTests
    {
        const string Main = "click UIResource/MobMainUI/TopLeft/Panel/";

        static void Push(GameRun run, string line)
        {
            run.Server.Push(ReplyScript.BuildMessage(line));
        }

        [Fact]
        public void SpendingGoldBuysStaminaAndSilverWithTheScriptedPrices()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                Push(run, "send S2C_NotifyModified i16 16 i32 5 i32 5");       // 5 stamina buys left
                Push(run, "send S2C_NotifyModified i16 9 i32 20 i32 21");      // level 21
                run.Until("MobLevelUpUI/Anchor/Panel/Show/Num/Ones  sprite LvN01");
                run.Do(Main + "addtili");
                Assert.Equal(1, BitConverter.ToInt16(run.Request("C2S_UseGoldMoney").Data, 1));
                run.Until("购买体力成功！");
                run.Until("TopLeft/Panel/Act  label \"140/200\"");

                run.Do(Main + "buymoneyBtn");
                run.Until("暴击获得3000金币");
                Push(run, "send S2C_NotifyModified i16 17 i32 5 i32 5");       // 5 silver buys left
                run.Do("wait 0.5");
                run.Do("click UIResource/MobBuyMoneyUI/Anchor/Panel/buyBtn");
                Assert.Equal(2, BitConverter.ToInt16(run.Request("C2S_UseGoldMoney", 2).Data, 1));
                run.Until("购买金币成功！");
                run.Until("TopLeft/Panel/Silver  label \"2000\"");
                run.Until("Remain  label \"[ffcf00]剩余次数：[-][15f158]4次[-]\"");
            }
        }

        [Fact]
        public void SpendingGoldRefusesALowLevelAndUsedUpBuys()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                run.Do(Main + "buymoneyBtn");
                run.Until("等级不足，21级开放此功能！");
                run.Do(Main + "addtili");
                run.Until("今天的购买次数已经用完。");
                run.Do(Main + "tili");
                run.Until("剩余购买次数 [-][ffd130]5次");
                Assert.DoesNotContain(run.Server.Requests, r => r.Key == "C2S_UseGoldMoney");
            }
        }
    }
}
