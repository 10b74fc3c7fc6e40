/*
 * Drives the client through the arena, sky temple, world boss and heroes fight screens against a
 * scripted server. Each test starts a GameRun on an existing role and reaches the main screen. It
 * then clicks UI paths with Do, waits with Until for text in the screen dump, and checks the bytes
 * of the requests the client sent through Request. Server messages are injected with Push, and the
 * refusal test adds reply rules to the role script so the server answers with error codes. Level
 * and LastInt are shared helpers for raising the level and reading a text request's final value.
 */
using System;
using System.Text;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Jobs 25-28 from the main screen: the arena, the world boss, the heroes fight and the sky
    /// temple; and their refusals.
    /// </summary>
    public class ArenaBossTests
    {
        /// <summary>
        /// Box and Message end in two spaces and "label ", so appending a quoted text forms a whole
        /// dump line: Box for the message box's text, Message for the message label.
        /// </summary>
        const string Box = "MobMessageBoxUI/Anchor/Panel/Text  label ";
        const string Message = "MobMessageLabelUI/Anchor/Panel/Label/Text  label ";
        /// <summary>
        /// Panel prefixes of the four screens; the tests append a child path such as
        /// "Boards/0/Description" or "Temple/boss0".
        /// </summary>
        const string Arena = "UIResource/MobArenaUI/Anchor/Panel/";
        const string Sky = "UIResource/MobSkyTempleUI/Anchor/Panel/";
        const string Heroes = "UIResource/MobHeroesFightUI/Anchor/Panel/";
        const string Boss = "UIResource/MobBossFightUI/Anchor/Panel/";
        /// <summary>
        /// Already a full click command, so it goes straight to Do; JoinHeroes is the button under
        /// Grid/4 of the daily action screen that this click opens.
        /// </summary>
        const string DailyButton = "click UIResource/MobMainUI/TopRight/Panel/RightUp/DailyAct/dailyActBtn";
        const string JoinHeroes = "UIResource/MobDailyActionUI/Anchor/Panel/Actions/Grid/4/Btns/actionBtn";

        /// <summary>The server raises the level (the sky temple opens from 45).</summary>
        static void Level(GameRun run, int level)
        {
            // Sends the level below and the new level as two ints: Level(run, 45) pushes "i32 44
            // i32 45", then waits until the main screen's level label reads "45" so later
            // level-gated steps see it.
            run.Push("send S2C_NotifyModified i16 9 i32 " + (level - 1) + " i32 " + level);
            run.Until("MobMainUI/TopLeft/Panel/Level  label \"" + level + "\"");
        }

        /// <summary>The last int of a request (a text request's last item).</summary>
        static int LastInt(GameServer.ReceivedRequest request)
        {
            // Reads the last four bytes with BitConverter, which follows the machine's byte order;
            // on a little-endian host a request ending 02 00 00 00 gives 2, as the sky temple
            // reward check expects.
            return BitConverter.ToInt32(request.Data, request.Data.Length - 4);
        }

        static void OpenArena(GameRun run)
        {
            run.Do("click UIResource/MobMainUI/Left/Panel/Menu/lvl2_Team/4arenaBtn");
            run.Request("C2S_GetArenaInfo");
            // Waiting for Tiger's board means callers find the ladder already drawn from the
            // C2S_GetArenaInfo reply.
            run.Until(Arena + "Boards/0/Description  label \"[e5f3f2]Tiger[-]\\n[ffd130]1名 Lv45\"");
        }

        [Fact]
        public void TheArenaShowsTheLadderBuysATryClearsTheCooldownAndFightsTheChosenOpponent()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                OpenArena(run);
                // Until returns the dump in which the rank appeared; the expected text stops
                // before the label's closing quote, so anything after the rank still matches.
                string screen = run.Until(Arena + "Credit  label \"[e5f3f2]排名：[-][ff7f32]3[-]");
                Assert.Contains(Arena + "Point  label \"[e5f3f2]剩余次数：[-][ffd130]1[-]\"", screen);
                Assert.Contains("History/btn1/Label  label \"2小时前[ffd130]Lion[-][e5f3f2]挑战了你，你获胜了！排名不变\"", screen);
                Assert.Contains("History/btn0/Label  label \"2分钟前[e5f3f2]你挑战[-][ffd130]Tiger[-],[e5f3f2]失败！排名不变\"", screen);
                // The player's own board has no challenge button.
                Assert.DoesNotContain("Boards/2/Btn", screen);

                run.Do("click " + Arena + "AddTiliBtn");
                // Buying a try starts with a price query: its 16-bit value right after the first
                // byte is 4, the same value the refusal script's rule matches on.
                Assert.Equal(4, BitConverter.ToInt16(run.Request("C2S_GetUseGoldMoneyInfo").Data, 1));
                run.Until(Box + "\"您确定要花费20钻石增加一次竞技场挑战次数？\"");
                run.Do(GameRun.OkButton);
                run.Until(Message + "\"[FFFFFF]购买成功，竞技场挑战次数增加一次！[-]\"");
                run.Until(Arena + "Point  label \"[e5f3f2]剩余次数：[-][ffd130]2[-]\"");

                // The cooldown runs: the challenge offers to clear it first.
                run.Do("click " + Arena + "Boards/0/Btn/ChallengeBtn_0");
                run.Until(Box + "\"您确定要花费10钻石清除挑战冷却时间？\"");
                run.Do(GameRun.OkButton);
                // Clearing the cooldown is sent as C2S_UseGoldMoney with 9 in the position where
                // the price query carried 4.
                Assert.Equal(9, BitConverter.ToInt16(run.Request("C2S_UseGoldMoney", 2).Data, 1));
                run.Until(Message + "\"[FFFFFF]清除成功[-]\"");
                run.Do("click " + Arena + "Boards/0/Btn/ChallengeBtn_0");
                // With the cooldown cleared, the same click now sends the challenge instead of the
                // cooldown offer.
                Assert.Equal(0, BitConverter.ToInt16(run.Request("C2S_AttackArenaPlayer").Data, 1));
                // The fight takes the screen: the arena closes and the fight's banner comes.
                screen = run.Until("MobChangeBan2/Panel");
                // Checked on the dump returned with the banner, so the arena screen must already
                // be gone when the fight starts.
                Assert.DoesNotContain("MobArenaUI", screen);
            }
        }

        [Fact]
        public void TheSkyTempleShowsItsFloorsSweepsGoesUpstairsRefreshesAndFightsAFloor()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                // The sky temple opens only from level 45, so the level is raised before its Sel7
                // entry is clicked on the daily screen.
                Level(run, 45);
                run.Do("click UIResource/MobMainUI/Left/Panel/Menu/Normal");
                run.Until("MobDailyUI/Anchor/Panel/Sel7/Obj7");
                run.Do("click UIResource/MobDailyUI/Anchor/Panel/Sel7/Obj7");
                run.Do("click UIResource/MobDailyUI/Anchor/Panel/enterBtn");
                run.Request("C2S_GetSkyTempleInfo");
                // The dump writes newlines inside a label as backslash-n, hence \\n in these
                // expected strings.
                string screen = run.Until(Sky + "BasicInfo  label \"当前位置：天庭一重3层\\n当前怪物：山贼\\n最高位置：天庭一重10层\\n\"");
                Assert.Contains(Sky + "Player  label \"九戒霸主：Tiger\"", screen);
                Assert.Contains(Sky + "Temple/boss-1  sprite m1", screen);
                // The reward query carries 2 as its last int; the reward label after it is matched
                // only up to its first item.
                Assert.Equal(2, LastInt(run.Request("C2S_GetSkyTempleReward")));
                run.Until(Sky + "Reward  label \"功勋：[ffd130]30[-]\\n战利品：1级星石");

                // The sweep clears the tier; then upstairs, with its confirmation.
                run.Do("click " + Sky + "OneKey/fightBtn");
                run.Request("C2S_FarmSkyTemple");
                run.Until(Box + "\"扫荡结束\\n获得[ffd130]60[-]点功勋\"");
                run.Do(GameRun.OkButton);
                run.Do("click " + Sky + "Upstairs/upStairsBtn");
                run.Until(Box + "\"你已通关[ffd130]天庭一重[-]，点击确定按钮前往[ffd130]天庭二重\"");
                run.Do(GameRun.OkButton);
                run.Request("C2S_SkyTempleUpstairs");
                run.Until(Sky + "BasicInfo  label \"当前位置：天庭二重1层");

                run.Do("click " + Sky + "Refresh/refreshBtn");
                run.Until(Box + "\"您是否确定花费[ff7f32]20[-]钻石，回到都灵深渊第一层？\"");
                run.Do(GameRun.OkButton);
                run.Request("C2S_RefreshSkyTemple");
                run.Until(Message + "\"[FFFFFF]九戒之王刷新成功[-]\"");
                // After the refresh the position is back to tier one, floor one, which the basic
                // info shows once the success message has come.
                run.Until(Sky + "BasicInfo  label \"当前位置：天庭一重1层");

                run.Do("click " + Sky + "Temple/boss0");
                // Clicking boss0 sends 0 as the fight request's last int; the fight banner then
                // replaces the temple screen.
                Assert.Equal(0, LastInt(run.Request("C2S_SkyTempleFight")));
                screen = run.Until("MobChangeBan2/Panel");
                Assert.DoesNotContain("MobSkyTempleUI", screen);
            }
        }

        [Fact]
        public void TheWorldBossMapShowsTheBossItsLifeTheDamageBoardAndLeavesWithAConfirmation()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                Level(run, 20);
                // A "text" push sends a text-encoded message; activity id 1 turns the daily
                // button's sprite into the boss one, which Until waits for before the click.
                run.Push("text S2C_ActivityIdentifyID int 1");
                run.Until("DailyAct/dailyActBtn  sprite Mob_DefendBossBtn");
                run.Do(DailyButton);
                // Only the ending of the UTF-8 text request is checked; the map id is the int at
                // byte 1 of C2S_EnterMap, 100 to enter here and 1 when leaving below.
                Assert.EndsWith("Join", Encoding.UTF8.GetString(run.Request("C2S_BossFightTime").Data));
                Assert.Equal(100, BitConverter.ToInt32(run.Request("C2S_EnterMap").Data, 1));
                string screen = run.Until(Boss + "Hp/lab_val  label \"700/1000\"");
                Assert.Contains("RoleRoot/E_BossFightNpc2", screen);
                run.Until(Boss + "Dps/topInfo/0_top/name  label \"1. Tiger\"");
                // The show command returns the current dump, so the player's own damage is checked
                // on the screen as it stands.
                Assert.Contains(Boss + "Dps/myInfo  label \"300\"", run.Do("show"));

                run.Do("click " + Boss + "Buf/btnBuf");
                run.Until(Boss + "Buf/bufobj/yuan  label \"20钻石\"");
                run.Do("click UIResource/MobMainUI/Left/Panel/Exit/exitBtn");
                run.Until(Box + "\"您确定退出？\"");
                run.Do(GameRun.OkButton);
                // Leaving sends another C2S_EnterMap, now with 1, and the main screen comes back
                // without the boss screen.
                Assert.Equal(1, BitConverter.ToInt32(run.Request("C2S_EnterMap", 2).Data, 1));
                Assert.DoesNotContain("MobBossFightUI", run.Until(GameRun.MainName));
            }
        }

        [Fact]
        public void TheHeroesFightSignsUpShowsTheRecordHuntsAndInjectsASoulAndEnds()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                Level(run, 20);
                // The daily button is shown only from level 20; the refusal test sees it hidden
                // below that.
                run.Do(DailyButton);
                run.Until(JoinHeroes);
                run.Do("click " + JoinHeroes);
                // Only the ending of the text request is checked, as with the boss's "Join".
                Assert.EndsWith("SignUp", Encoding.UTF8.GetString(run.Request("C2S_JoinHeroesFight").Data));
                string screen = run.Until(Heroes + "GodLike  label \"[e5f3f2]连胜榜 1.Tiger [ffd130]5[-]连胜 2.Lion [ffd130]3[-]连胜 \"");
                Assert.Contains(Heroes + "NextRound  label \"[e5f3f2]下一轮对手：[ffd130]Lion  [-]血量：[15f158]80%\"", screen);
                run.Until(Heroes + "Desc  label \"第1轮：你击败了Tiger。第2轮：你击败了Lion。\"");

                run.Do("click " + Heroes + "Souls/0/Btn/getSoulBtn0");
                run.Until(Box + "\"您是否确定花费[ff7f32]10钻石[-]进行猎魂？\"");
                run.Do(GameRun.OkButton);
                // The first click on soul 0 hunts for 10 diamonds and sends 0 last; once its label
                // turns to 注 入 the same button sets the soul up, sending 1001.
                Assert.Equal(0, LastInt(run.Request("C2S_GetNewFightSoul")));
                run.Until(Heroes + "Souls/0/Btn/Label  label \"注 入\"");
                run.Do("click " + Heroes + "Souls/0/Btn/getSoulBtn0");
                Assert.Equal(1001, LastInt(run.Request("C2S_SetupFightSoul")));
                run.Until(Heroes + "CurSoul  label \"[e5f3f2]当前战魂  [15f158]狂战魂[-]  普攻[ffd130]+10%[-]剩余 [ffd130]3回合[-]");

                // The 500 and 20 of the pushed end message reappear in the box text, and the
                // heroes screen is closed by then.
                run.Push("text S2C_HeroesFightOver string Over int 500 int 20");
                screen = run.Until(Box + "\"[e5f3f2]王者之战结束，你获得了[ffd130]500[-]金币,[ffd130]20[-]点声望\"");
                Assert.DoesNotContain("MobHeroesFightUI", screen);
            }
        }

        [Fact]
        public void RefusalsOfTheArenaTheSkyTempleAndTheHeroesFight()
        {
            // Extra rules for the role script: each "on" line names a request, optionally with the
            // values it must carry, and the indented line below it is the reply; the price query
            // with 4 gets the used-up answer, and the three text requests get codes 10, 7 and 2.
            string refusals = "on C2S_GetUseGoldMoneyInfo i16 4\n  send S2C_GetUseGoldMoneyInfo i16 4 i32 20 i32 0 i32 0\n"
                + "on text C2S_SkyTempleFight\n  text S2C_FightSkyTemple string Fight int 10\n"
                + "on text C2S_RefreshSkyTemple\n  text S2C_RefreshSkyTemple string Refresh int 7\n"
                + "on text C2S_JoinHeroesFight\n  text S2C_JoinHeroesFight string Enter int 2\n";
            using (GameRun run = new GameRun(GameRun.ExistingRole(refusals)))
            {
                // Below level 20 the daily button is hidden.
                Assert.DoesNotContain("dailyActBtn", run.ToMainScreen());

                // No buys left today.
                OpenArena(run);
                run.Do("click " + Arena + "AddTiliBtn");
                run.Until(Box + "\"您今天的购买次数已用完，每天0、12、20点会增加5次挑战次数。\"");
                run.Do(GameRun.OkButton);
                run.Do("click " + Arena + "CloseBtn");

                // The sky temple's server refusals: a floor out of order, no refreshes left.
                Level(run, 45);
                run.Do("click UIResource/MobMainUI/Left/Panel/Menu/Normal");
                run.Until("MobDailyUI/Anchor/Panel/Sel7/Obj7");
                run.Do("click UIResource/MobDailyUI/Anchor/Panel/Sel7/Obj7");
                run.Do("click UIResource/MobDailyUI/Anchor/Panel/enterBtn");
                run.Until(Sky + "Player  label \"九戒霸主：Tiger\"");
                // The scripted reply to C2S_SkyTempleFight carries 10, and the client shows the
                // must-fight-in-order message for it.
                run.Do("click " + Sky + "Temple/boss5");
                run.Until(Message + "\"[FFFFFF]未通关当前深渊最高层，必须按顺序战斗[-]\"");
                run.Do("click " + Sky + "Refresh/refreshBtn");
                run.Do(GameRun.OkButton);
                // Code 7 of the scripted refresh reply gives the no-refreshes-left message.
                run.Until(Message + "\"[FFFFFF]今天的刷新次数已用尽[-]\"");
                run.Do("click " + Sky + "closeBtn");

                // Level 45 from above keeps the daily button visible; the Enter reply with 2 makes
                // the client show the not-open message and keep the heroes screen shut.
                run.Do(DailyButton);
                run.Until(JoinHeroes);
                run.Do("click " + JoinHeroes);
                run.Until(Message + "\"[FFFFFF]活动尚未开启[-]\"");
                Assert.DoesNotContain("MobHeroesFightUI", run.Do("show"));
            }
        }
    }
}
