/*
 * These tests drive the story dungeons, the sweep and the hero dungeons from the main screen
 * against a scripted server. OpenBoard reaches the board through a pushed chat notice whose button
 * names the board window. EnterDungeon1 builds on it and checks the list and enter requests for
 * dungeon 1. The tests then follow the story, the chest reward and the way back, the walk to the
 * enemy, a three-round sweep and a hero-dungeon reset and challenge. Overriding reply handlers,
 * put before the existing role's script, turn requests into refusals, and pushed stat changes set
 * up level and stamina.
 */
using System;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Jobs 9 and 22-24 from the main screen: the story dungeon board, entering a dungeon, its
    /// story, its reward and the way back, its enemy and the fight's start, the sweep and the hero
    /// dungeons; and their refusals.
    /// </summary>
    public class DungeonTests
    {
        /// <summary>
        /// Node-path prefixes for the first board entry and for the story, reward, sweep and
        /// hero-dungeon windows; tests append child paths.
        /// </summary>
        const string Board = "UIResource/MobDungeonBoardUI/Anchor/Board/buttons/page1/Dungeon_1/";
        const string Story = "UIResource/MobScreenUI/Anchor/Panel/";
        const string Reward = "UIResource/MobDungeonReward/Anchor/Panel/";
        const string Sweep = "UIResource/MobDungeonSao/Anchor/Panel/";
        const string Hero = "UIResource/MobYXFBUI/Anchor/";

        /// <summary>The game notice that links to the board, and its button.</summary>
        static void OpenBoard(GameRun run)
        {
            // The notice text holds pipe-separated fields: the second becomes the button label and
            // the last names the window the button opens.
            run.Push("send S2C_Chat i32 0 i32 0 i32 0 u8 0 u8 7 str64 \"\" s16 \"黑风洞开放了|前往|||MobDungeonBoardUI\"");
            run.Until("MobNoticeUI/Anchor/Panel/btnicon/Label  label \"前往\"");
            run.Do("click UIResource/MobNoticeUI/Anchor/Panel/btnicon");
            run.Until(Board + "name  label \"[ddc800]黑风洞[-]\"");
        }

        static void EnterDungeon1(GameRun run)
        {
            OpenBoard(run);
            // The board asks for its list when it opens; the request's first byte is skipped and
            // the Int32 after it is the one read.
            Assert.Equal(1, BitConverter.ToInt32(run.Request("C2S_GetDungeonList").Data, 1));
            run.Do("click " + Board + "Icon_1_0");
            // Tapping the first icon sends the enter request for the same dungeon id, 1.
            Assert.Equal(1, BitConverter.ToInt32(run.Request("C2S_EnterDungeon").Data, 1));
        }

        [Fact]
        public void TheStoryIsReadLineByLineThenTheEnemyMeetsTheHeroAndTheFightStarts()
        {
            // The script is cut from the enemy-action handler up to the leave handler, so only
            // those replies override the existing role's. If either text is missing, IndexOf gives
            // -1 and Substring throws, failing the test.
            string enemyThenFight = GameRun.ExampleScript.Substring(GameRun.ExampleScript.IndexOf("on C2S_DoDungeonAction\n  send S2C_DungeonAction u8 2", StringComparison.Ordinal));
            using (GameRun run = new GameRun(GameRun.ExistingRole(enemyThenFight.Substring(0, enemyThenFight.IndexOf("on C2S_LeaveDungeon", StringComparison.Ordinal)))))
            {
                run.ToMainScreen();
                EnterDungeon1(run);
                run.Until(Story + "words  label \"这山洞里有山贼出没，小心！\"");
                run.Do("click " + Story + "btnnext");
                run.Until(Story + "words  label \"来者何人？\"");
                run.Do("click " + Story + "btnnext");
                // The last story line's next button sends the first dungeon action.
                run.Request("C2S_DoDungeonAction");

                // A tap on the enemy walks the hero up to it, and there the fight is asked for.
                run.Until("RoleRoot/E_DungeonNpc1/E_DungeonNpc_name_1");
                run.Do("click RoleRoot/E_DungeonNpc1");
                // The second action is sent only once the hero has walked up to the tapped enemy,
                // and its reply starts the fight transition.
                run.Request("C2S_DoDungeonAction", 2);
                run.Until("MobChangeBan2/Panel/Ban1");
            }
        }

        [Fact]
        public void TheDungeonsChestGivesItsRewardAndTheHeroGoesBackToTheCity()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                EnterDungeon1(run);
                // The skip button ends the story at once, so the reward window follows.
                run.Until(Story + "btnover");
                run.Do("click " + Story + "btnover");
                run.Until(Reward + "box1  sprite box1");
                run.Do("click " + Reward + "box1");
                // Opening the chest is awaited as the second dungeon-action request, and its reply
                // fills the reward lines.
                run.Request("C2S_DoDungeonAction", 2);
                string screen = run.Until(Reward + "btn/exit");
                Assert.Contains("jj/Label  label \"经验[00ff00] +100\"", screen);
                Assert.Contains("yin/Label  label \"金币[00ff00] +50\"", screen);
                Assert.Contains("jin/Label  label \"钻石[00ff00] +5\"", screen);
                run.Do("click " + Reward + "btn/exit");
                // Leaving returns the hero to the city, where the city NPC is shown again and the
                // reward window is gone.
                run.Request("C2S_LeaveDungeon");
                run.Until("RoleRoot/E_DialogNpc1001");
                Assert.DoesNotContain("MobDungeonReward", run.Do("show"));
            }
        }

        [Fact]
        public void TheSweepRunsThreeRoundsAndAddsThemUp()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                // The same stat push raises the level label in the hero-dungeon test; here it
                // comes before the board so the sweep opens.
                run.Push("send S2C_NotifyModified i16 9 i32 17 i32 20");
                OpenBoard(run);
                run.Do("click " + Board + "Sweep/Button_1_1");
                string screen = run.Until(Sweep + "lab_enemys  label \"怪物：\\n山贼x1\\n\"");
                Assert.Contains("lab_role  label \"黑风洞\"", screen);
                run.Do("click " + Sweep + "Sao3/btn_sao_3");
                ReceivedRequest raid = run.Request("C2S_RaidsDungeon", 3);
                // The request's first byte is skipped and the remaining seven bytes are compared
                // whole.
                Assert.Equal(new byte[] { 1, 0, 0, 0, 1, 0, 0 }, raid.Data[1..]);
                // The totals shown are the sum of the three rounds.
                run.Until("label \"经验[57DD86]+390[f9ce3d] 功勋[57DD86]+0[f9ce3d] 金币[57DD86]+210[-]\"");
                // When the rounds finish, the button caption reads sweep again.
                run.Until(Sweep + "Sao3/caption  label \"扫荡\"");
            }
        }

        [Fact]
        public void TheHeroDungeonsAreResetAndOneIsChallengedFromItsRewardTip()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                run.Push("send S2C_NotifyModified i16 9 i32 21 i32 22");
                run.Until("TopLeft/Panel/Level  label \"22\"");
                run.Do("click UIResource/MobMainUI/Left/Panel/Menu/Normal");
                run.Until("MobDailyUI/Anchor/Panel/Shortcuts/herodungeonBtn");
                run.Do("click UIResource/MobDailyUI/Anchor/Panel/Shortcuts/herodungeonBtn");
                run.Request("C2S_GetHeroDungeonList");
                run.Until(Hero + "Pages/Father/100/Dungeon_101/name  label \"[ddc800]黑风洞·英雄[-]\"");
                run.Until(Hero + "Panel/replace  label \"本次重置需要消耗 20钻石\\n剩余重置次数 2次\"");
                run.Do("click " + Hero + "Panel/btn_replace");
                run.Until("您确定要花费20钻石重置英雄副本？");
                run.Do(GameRun.OkButton);
                // Confirming the reset sends a paid-action request whose Int16 after the first
                // byte is 10.
                Assert.Equal(10, BitConverter.ToInt16(run.Request("C2S_UseGoldMoney").Data, 1));
                run.Until("重置英雄副本成功！");

                run.Do("click " + Hero + "Pages/Father/100/Dungeon_101/Icon_101");
                // Tapping the icon asks for the reward tip of dungeon 101, and the tip's challenge
                // button then enters that same id.
                Assert.Equal(101, BitConverter.ToInt32(run.Request("C2S_GetDungeonRewardInfo").Data, 1));
                run.Until("Text  label \"[15f158]通关奖励：[-]\\n经验 [ffd130]300[-]\\n金币 [ffd130]200[-]\\n\"");
                run.Do("click UIResource/MobTipsUI/Anchor/Panel/Btns/9challenge/9challengebtn");
                Assert.Equal(101, BitConverter.ToInt32(run.Request("C2S_EnterDungeon").Data, 1));
                run.Until(Story + "words");
            }
        }

        [Fact]
        public void RefusalsOfTheDungeonsTheSweepAndTheHeroDungeons()
        {
            // The enter refusal and a reset-info reply with zero counts both override the existing
            // role's handlers.
            string refusals = "on C2S_EnterDungeon\n  send S2C_EnterDungeon u8 2\n"
                + "on C2S_GetUseGoldMoneyInfo i16 10\n  send S2C_GetUseGoldMoneyInfo i16 10 i32 20 i32 0 i32 0\n";
            using (GameRun run = new GameRun(GameRun.ExistingRole(refusals)))
            {
                run.ToMainScreen();
                run.Push("send S2C_NotifyModified i16 9 i32 21 i32 22");
                // The server's refusal: too little stamina.
                EnterDungeon1(run);
                run.Until("体力不足挑战失败！");
                // A refused entry never opens the story window.
                Assert.DoesNotContain("MobScreenUI", run.Do("show"));

                // No sweeps left today: the tap offers to clear the cooldown for diamonds.
                OpenBoard(run);
                // Counting the cooldown requests already sent lets the wait below target the one
                // the sweep window sends itself.
                int asked = Array.FindAll(run.Server.Requests, r => r.Key == "C2S_GetDungeonColddown").Length;
                run.Do("click " + Board + "Sweep/Button_1_1");
                run.Until(Sweep + "Sao3/caption  label \"扫荡\"");
                // The window's own cooldown reply comes first, so the push is not overwritten.
                run.Request("C2S_GetDungeonColddown", asked + 1);
                run.Push("send S2C_GetDungeonColddown i32 600 i32 0");
                run.Until(Sweep + "cd  label");
                run.Do("click " + Sweep + "Sao3/btn_sao_3");
                run.Until("清除扫荡冷却时间？");
                run.Do(GameRun.OkButton);
                // Clearing the cooldown is a paid action with its own Int16 id, and no sweep
                // request is sent.
                Assert.Equal(8, BitConverter.ToInt16(run.Request("C2S_UseGoldMoney").Data, 1));
                run.Until("清理成功！");
                Assert.DoesNotContain(run.Server.Requests, r => r.Key == "C2S_RaidsDungeon");
                run.Do("click " + Sweep + "btn_exit");

                // No stamina: a dungeon offers no entry, only the note that the buys are used up.
                run.Push("send S2C_NotifyModified i16 4 i32 -100 i32 0");
                OpenBoard(run);
                run.Do("click " + Board + "Icon_1_0");
                run.Until("今天的购买次数已用尽");
                // The tap with no stamina sends no second enter request; the only one is from the
                // refused attempt.
                Assert.Single(run.Server.Requests, r => r.Key == "C2S_EnterDungeon");

                // No resets left for the hero dungeons.
                run.Do(GameRun.OkButton);
                run.Do("click UIResource/MobDungeonBoardUI/Anchor/Panel/closeBtn");
                run.Do("click UIResource/MobMainUI/Left/Panel/Menu/Normal");
                run.Until("MobDailyUI/Anchor/Panel/Shortcuts/herodungeonBtn");
                run.Do("click UIResource/MobDailyUI/Anchor/Panel/Shortcuts/herodungeonBtn");
                // The reset-info override makes the window say no resets remain, and the reset
                // button then only refuses.
                run.Until(Hero + "Panel/replace  label \"今天已无法再重置副本\"");
                run.Do("click " + Hero + "Panel/btn_replace");
                run.Until("没有重置次数，无法重置");
            }
        }
    }
}
