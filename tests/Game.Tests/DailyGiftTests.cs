/*
 * These tests drive the game client from the main screen against a scripted server. They cover the
 * daily hub and its activity awards, the daily login reward, game goals, gift packs, the lottery
 * wheel, activation codes and festival events. Each test builds a GameRun from the existing-role
 * script, sometimes with extra or overriding reply handlers put before it. It then alternates UI
 * actions (Do) with waits for screen text (Until) or for sent requests (Request), and asserts on
 * the snapshot Until returns. The helpers set the role's level, read a text request's string field
 * and pull single reply lines from the example script.
 */
using System;
using System.Text;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Jobs 36-40 as a user drives them from the main screen: the daily hub and activity awards, the
    /// daily login reward, game goals, gift packs / activation code / lottery, festival events.
    /// </summary>
    public class DailyGiftTests
    {
        /// <summary>
        /// Node-path prefixes for the daily activity awards, the login gift, the festival events
        /// and the goals windows; each test appends a child path and an expected " label"/" sprite"
        /// suffix.
        /// </summary>
        const string Help = "UIResource/MobDailyHelpUI/Anchor/Panel/";
        const string Gift = "UIResource/MobGiftUI/Anchor/Panel/";
        const string Active = "UIResource/MobActiveUI/Anchor/Panel/";
        /// <summary>A wheel of four: 钻石 10 (the prize), 金币 5000, the gift pack 13/1, 体力 20.</summary>
        const string Lottery = "text S2C_LotteryShow int 5 int 12 int 4 int 3 int 2 string 钻石 int 10 int 0 int 0 int 1 int 1 string 金币 int 5000 int 0 int 0 int 2 int 0 string 新手礼包 int 1 int 13 int 1 int 4 int 4 string 体力 int 20 int 0 int 0";
        const string Goals = "UIResource/MobTargetSystemUI/Anchor/Panel/Goals/Grid/";

        /// <summary>The existing role at level 20, where the daily entries are open.</summary>
        static GameRun Level20(string before = "")
        {
            // The level is the i16 after "u8 0 u8 1", so the role is lifted from level 1 to 20. If
            // that exact text is missing, Replace returns the script unchanged and the role keeps
            // its level.
            return new GameRun(GameRun.ExistingRole(before).Replace("u8 0 u8 1 i16 1 i32 1001", "u8 0 u8 1 i16 20 i32 1001"));
        }

        /// <summary>A text request's first field, a string (i32 length, UTF-8).</summary>
        static string StringField(ReceivedRequest request)
        {
            // The field starts 9 bytes past the start of Data plus the key's length, and there an
            // Int32 gives the byte count of the text after it. For "C2S_ActiveCode" (14 chars), at
            // is 23, the length is read from bytes 23–26 and the text starts at 27.
            int at = 9 + request.Key.Length;
            // A zero length yields "", which is how the refusal test shows an empty activation
            // code was sent as is.
            return Encoding.UTF8.GetString(request.Data, at + 4, BitConverter.ToInt32(request.Data, at));
        }

        /// <summary>The example script's line that starts with the text (trimmed), with a newline.</summary>
        static string ExampleLine(string start)
        {
            // Only the first matching line is returned, and untrimmed, so its indentation survives
            // when it is spliced under an "on" line of a reply script.
            foreach (string line in GameRun.ExampleScript.Split('\n'))
            {
                if (line.Trim().StartsWith(start, StringComparison.Ordinal))
                {
                    return line + "\n";
                }
            }
            // An example script that no longer holds the line fails the test at once, with the
            // wanted start as the message.
            throw new ArgumentException(start);
        }

        [Fact]
        public void LoginOpensTheDailyRewardWhenADayCanBeTakenAndTakesIt()
        {
            // The login-time answer and the window's own request both get the week.
            string week = "on text C2S_GetDailyLoginAwardInfo\n" + ExampleLine("text S2C_GetDailyLoginAwardInfo int 2");
            // Both requests come in one login, so the handler pair is put in twice; the role is at
            // level 20 so the daily entries are open.
            using (GameRun run = Level20(week + week))
            {
                run.ToMainScreen();
                // Until returns the screen as it stands when the text appears, and the asserts
                // that follow check that same snapshot: day 1 taken, day 3 not yet.
                string screen = run.Until(Gift + "LoginDays  label \"已连续登录2天\"");
                Assert.Contains(Gift + "Days/1/btn/daytxt  label \"[d8d8d8]已领取[-]\"", screen);
                Assert.Contains(Gift + "Days/2/desc  label \"[FFFFFF]20体力\\n10钻石[-]\"", screen);
                Assert.Contains(Gift + "Days/3/desc  label \"100声望\"", screen);
                Assert.Contains(Gift + "Days/3/btn/daytxt  label \"[14df52]未领取[-]\"", screen);
                run.Do("click " + Gift + "Days/2/btn/btnget");
                // The day sent is the first int field of the request and must match the row that
                // was clicked.
                Assert.Equal(2, GameRun.TextInt(run.Request("C2S_GetDailyLoginAward"), 0));
                run.Until("获取每日登录礼包成功");
                // The row's own label turns to taken only after the success message, so this waits
                // again rather than asserting on the earlier screen.
                run.Until(Gift + "Days/2/btn/daytxt  label \"[d8d8d8]已领取[-]\"");
            }
        }

        [Fact]
        public void GameGoalsFromTheLoginRewardShowTheGoalsAndTakeOne()
        {
            using (GameRun run = Level20())
            {
                run.ToMainScreen();
                run.Do("click UIResource/MobMainUI/Left/Panel/Menu/Normal");
                run.Until("UIResource/MobDailyUI/Anchor/Panel/enterBtn");
                // Picking Sel1/Obj1 first makes enterBtn open the login gift window; with no pick,
                // enterBtn opens the activity awards, as the hub and refusal tests show.
                run.Do("click UIResource/MobDailyUI/Anchor/Panel/Sel1/Obj1");
                run.Do("click UIResource/MobDailyUI/Anchor/Panel/enterBtn");
                run.Until(Gift + "btnTarget");
                run.Do("click " + Gift + "btnTarget");
                string screen = run.Until(Goals + "0/Target/Title  label \"初出茅庐\"");
                Assert.Contains(Goals + "0/Target/Texts/0  label \"[15f158]等级提升到20级:20/20\"", screen);
                Assert.Contains(Goals + "0/Target/Awards/award1  label \"[ff7f32]钻石10\"", screen);
                Assert.Contains(Goals + "1/Target/Texts/0  label \"[f3390d]强化装备10次:3/10\"", screen);
                Assert.Contains(Goals + "1/Target/Mark  sprite Mob_TargetSystem_Unfinish", screen);
                // The goals window replaces the gift window instead of stacking over it.
                Assert.DoesNotContain("UIResource/MobGiftUI", screen);
                run.Do("click " + Goals + "0/Target/Btn/getBtn");
                // The goal index sent matches the clicked row 0 plus one.
                Assert.Equal(1, GameRun.TextInt(run.Request("C2S_GetGameGoalAward"), 0));
                run.Until("领取成功");
                // The second occurrence of the info request is the list reloading after the claim;
                // only then does row 0 show its taken label.
                run.Request("C2S_GetGameGoalAwardInfo", 2);
                run.Until(Goals + "0/Target/Btn/Label  label \"已领取\"");
            }
        }

        [Fact]
        public void EventsListTheFestivalShowAnEventsRewardsAndClaimOne()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                run.Do("click UIResource/MobMainUI/TopRight/Panel/RightUp/ActiveBtn");
                run.Request("C2S_FestivalOpen");
                // Opening the events window first sends C2S_FestivalOpen, and the list entries
                // appear from its reply.
                string screen = run.Until(Active + "Entries/Grid/301_1/desc  label \"福字兑换\"");
                Assert.Contains(Active + "Title  label \"春节活动\"", screen);
                // The first event is selected at once and its rewards asked for.
                Assert.Equal(101, GameRun.TextInt(run.Request("C2S_FestivalRewardOpen"), 0));
                // The rewards pane is filled from the reply to event 101's request, not from the
                // list.
                screen = run.Until(Active + "Move/Show/Rewards/0/props_name  label \"钻石\"");
                Assert.Contains(Active + "Move/Show/Conditions/-1/amount  label \"[00ff00]20/20[-]\"", screen);
                Assert.Contains(Active + "Move/Show/RemainNum  label \"兑换剩余次数:[ffff00]1[-]\"", screen);

                run.Do("click " + Active + "Entries/Grid/301_1/bgSel");
                // The second rewards request carries the clicked entry's id, 301.
                Assert.Equal(301, GameRun.TextInt(run.Request("C2S_FestivalRewardOpen", 2), 0));
                run.Until(Active + "Move/RemainInfo  label \"[ffff00]2024年1月1日8时[-]至[ffff00]2024年2月1日8时[-]\\n集齐福字兑换好礼\\n活动期间有效\"");
                run.Do("click " + Active + "Move/Show/btn");
                Assert.Equal(301, GameRun.TextInt(run.Request("C2S_FestivalAcquire"), 0));
                run.Until(Active + "Move/Show/RemainNum  label \"兑换剩余次数:[ffff00]0[-]\"");
                // The exchange's reward also reaches the main screen's gold counter.
                run.Until("TopLeft/Panel/Gold  label \"110\"");

                // The festival window lists the same events.
                run.Do("click " + Active + "close");
                // The same event list is reached again through a separate festival window, so a
                // third rewards request follows.
                run.Do("click UIResource/MobMainUI/TopRight/Panel/RightUp/SpringFestivalBtn");
                run.Until("MobFestivalUI/Anchor/Panel/Entries/Grid/1/date  label \"[ffff00]2024年1月1日8时[-]至[ffff00]2024年2月1日8时[-]\"");
                run.Do("click UIResource/MobFestivalUI/Anchor/Panel/Entries/Grid/1/btn");
                Assert.Equal(301, GameRun.TextInt(run.Request("C2S_FestivalRewardOpen", 3), 0));
                // Its reply opens the event's exchange window, whose btn exchanges.
                const string Reward = "MobFestivalRewardUI/Anchor/Panel/";
                // This window lives under its own root, so its paths here lack the UIResource
                // prefix except in the click.
                screen = run.Until(Reward + "Rewards/1/props_name  label \"[FFFFFF]精铁[-]\"");
                Assert.Contains(Reward + "Rewards/0/amount  label \"数量:10\"", screen);
                Assert.Contains(Reward + "Conditions/-1/amount  label \"[00ff00]20/20[-]\"", screen);
                Assert.Contains(Reward + "RemainNum  label \"兑换剩余次数:[ffff00]1[-]\"", screen);
                run.Do("click UIResource/" + Reward + "btn");
                // Exchanging from this window sends the same acquire request, so it is the second
                // one for 301, and the remaining count drops to 0.
                Assert.Equal(301, GameRun.TextInt(run.Request("C2S_FestivalAcquire", 2), 0));
                run.Until(Reward + "RemainNum  label \"兑换剩余次数:[ffff00]0[-]\"");
            }
        }

        [Fact]
        public void GiftPackIsTakenAndTheLotteryWheelTurnsToThePrize()
        {
            using (GameRun run = Level20())
            {
                run.ToMainScreen();
                // A pushed S2C_HasGift with 1 makes the gift bag button appear without any
                // request.
                run.Server.Push(ReplyScript.BuildMessage("send S2C_HasGift u8 1"));
                run.Until("RightUp/GiftBag/giftbagBtn");
                run.Do("click UIResource/MobMainUI/TopRight/Panel/RightUp/GiftBag/giftbagBtn");
                run.Request("C2S_GetGift");
                run.Until("获得礼包成功");
                // Taking it asks again; the example answers no gift, so the button goes.
                run.Request("C2S_HasGift", 2);

                // The drawn prize comes first (钻石 10); with four rewards the wheel puts it third.
                run.Server.Push(ReplyScript.BuildMessage(Lottery));
                // Slot 02 holds the drawn diamonds and slot 01 the gift pack with its count of 1;
                // the bag button is already gone from this snapshot.
                string screen = run.Until("UIRoulette/Anchor/Panel/Wheel/02/Num  label \"X10\"");
                Assert.Contains("Wheel/01/Num  label \"[16d8e1]X1[-]\"", screen);
                Assert.DoesNotContain("RightUp/GiftBag/giftbagBtn", screen);
                // The win message is only awaited, after the wheel has settled on the prize; 60 is
                // Until's second argument.
                run.Until("恭喜你获得10钻石", 60);

                // The gift pack on the wheel: its tip asks for the pack and shows it.
                run.Do("click UIResource/UIRoulette/Anchor/Panel/Wheel/01/iconbg");
                // The request's first byte is skipped, and the Int32 after it must be 1.
                Assert.Equal(1, BitConverter.ToInt32(run.Request("C2S_GetGiftInfo").Data, 1));
                run.Until("内含金币和精铁。");

                // An activation code from the settings window.
                run.Do("click UIResource/MobMainUI/TopLeft/Panel/2settingsBtn");
                run.Until("UIResource/MobSettingsUI/Anchor/Panel/Btns/code");
                run.Do("click UIResource/MobSettingsUI/Anchor/Panel/Btns/code");
                run.Until("MobTongUIAlterAnnounce/Anchor/Panel/Edit");
                // The type action fills the edit box of the code window, which reuses the
                // announcement editor.
                run.Do("type UIResource/MobTongUIAlterAnnounce/Anchor/Panel/Edit GIFT2024");
                run.Do("click UIResource/MobTongUIAlterAnnounce/Anchor/Panel/Ok/ok");
                // The code is sent exactly as typed, as the request's first string field.
                Assert.Equal("GIFT2024", StringField(run.Request("C2S_ActiveCode")));
                // After the answer, the code window shows its code-exchange title.
                run.Until("MobTongUIAlterAnnounce/Anchor/Panel/Title  label \"激活码兑换\"");
            }
        }

        [Fact]
        public void RefusalsLevelChecksAndAnEmptyCode()
        {
            // These handlers come before the existing role's, and they turn the login award, the
            // goal award and the gift request into refusals.
            string refusals = "on text C2S_GetDailyLoginAward\n  text S2C_GetDailyLoginAward int 0 int 2\n"
                + "on text C2S_GetGameGoalAward\n  text S2C_GetGameGoalAward int 0 int 1\n"
                + "on C2S_GetGift\n  send S2C_GetGift u8 3\n";
            // Level 10 sits between the gates being tested: the activity awards need 15, while the
            // login gift opens.
            using (GameRun run = new GameRun(GameRun.ExistingRole(refusals).Replace("u8 0 u8 1 i16 1 i32 1001", "u8 0 u8 1 i16 10 i32 1001")))
            {
                run.ToMainScreen();
                // Level 10: the activity awards (15) stay shut, the login reward opens.
                run.Do("click UIResource/MobMainUI/Left/Panel/Menu/Normal");
                run.Until("UIResource/MobDailyUI/Anchor/Panel/enterBtn");
                run.Do("click UIResource/MobDailyUI/Anchor/Panel/enterBtn");
                run.Until("等级不足15级");
                // The level gate is checked in the client, so the award info is never asked for.
                Assert.DoesNotContain(run.Server.Requests, r => r.Key == "C2S_GetDailyAwardInfo");
                run.Do("click UIResource/MobDailyUI/Anchor/Panel/Sel1/Obj1");
                run.Do("click UIResource/MobDailyUI/Anchor/Panel/enterBtn");
                run.Until(Gift + "Days/2/btn/btnget");
                run.Do("click " + Gift + "Days/2/btn/btnget");
                run.Until("获得每日奖励失败");
                // After the refusal the day's status text is left empty, not marked as taken.
                Assert.Contains(Gift + "Days/2/btn/daytxt  label \"\"", run.Do("show"));
                run.Do("click " + Gift + "btnTarget");
                run.Until(Goals + "0/Target/Btn/getBtn");
                run.Do("click " + Goals + "0/Target/Btn/getBtn");
                run.Until("获得目标奖励失败");
                run.Do("click UIResource/MobTargetSystemUI/Anchor/Panel/closeBtn");

                run.Server.Push(ReplyScript.BuildMessage("send S2C_HasGift u8 1"));
                run.Until("RightUp/GiftBag/giftbagBtn");
                run.Do("click UIResource/MobMainUI/TopRight/Panel/RightUp/GiftBag/giftbagBtn");
                // The gift reply's code here brings the no-gift message instead of a pack.
                run.Until("没有礼包");
                run.Server.Push(ReplyScript.BuildMessage("text S2C_LotteryStart int 4"));
                // A pushed lottery start with this value shows the bag-full message and no wheel.
                run.Until("背包空间不足");

                // An empty code is sent as it is; the answer opens the code window again.
                run.Do("click UIResource/MobMainUI/TopLeft/Panel/2settingsBtn");
                run.Until("UIResource/MobSettingsUI/Anchor/Panel/Btns/code");
                run.Do("click UIResource/MobSettingsUI/Anchor/Panel/Btns/code");
                // With nothing typed, the window still shows its first title, and ok still sends
                // the request.
                run.Until("MobTongUIAlterAnnounce/Anchor/Panel/Title  label \"礼包领取\"");
                run.Do("click UIResource/MobTongUIAlterAnnounce/Anchor/Panel/Ok/ok");
                Assert.Equal("", StringField(run.Request("C2S_ActiveCode")));
                run.Until("MobTongUIAlterAnnounce/Anchor/Panel/Title  label \"激活码兑换\"");
            }
        }

        [Fact]
        public void DailyHubOpensTheActivityAwardsTakesOneAndRoutesATaskToItsWindow()
        {
            using (GameRun run = Level20())
            {
                run.ToMainScreen();
                run.Server.Push(ReplyScript.BuildMessage("text S2C_ActivityIdentifyID int 1"));
                // Pushing the activity id swaps the main screen's daily-activity button sprite.
                run.Until("DailyAct/dailyActBtn  sprite Mob_DefendBossBtn");
                run.Do("click UIResource/MobMainUI/Left/Panel/Menu/Normal");
                run.Until("MobDailyUI/Anchor/Panel/Info  label \"每天上线完成规定的事件可以增加活跃度,领取奖励。\"");
                run.Do("click UIResource/MobDailyUI/Anchor/Panel/enterBtn");
                run.Request("C2S_GetDailyAwardInfo");
                // Opening the awards first requests their info, and the reply fills the tasks, the
                // rewards and today's total.
                string screen = run.Until(Help + "TodayPower  label \"今日活跃度:[ff8000]60\"");
                Assert.Contains("Tasks/2/2count  label \"1/2\"", screen);
                Assert.Contains("Tasks/5/1name  label \"[707070]获取橙星  \\n25级开启  \"", screen);
                Assert.Contains("Rewards/1/btntxt  label \"40000金币\"", screen);
                // The hub window closes once the awards open.
                Assert.DoesNotContain("UIResource/MobDailyUI", screen);

                run.Do("click " + Help + "Rewards/1/3btnReward/btnreward");
                // The reward index sent matches the clicked Rewards/1 row.
                Assert.Equal(1, GameRun.TextInt(run.Request("C2S_GetDailyAward"), 0));
                run.Until("领取活跃度奖励成功");

                // World boss (row 11) names MobDailyActionUI: the awards close and it opens.
                run.Do("click " + Help + "PanelUp/Tasks/11/3labelbtn/btngo");
                // Row 11's go button sends two text requests, each tagged by its first string
                // field, before the action window lists its entries.
                Assert.Equal("GetTime", StringField(run.Request("C2S_BossFightTime")));
                Assert.Equal("Check", StringField(run.Request("C2S_CheckHeroesFight")));
                screen = run.Until("Grid/4/Desc  label \"20:00开始报名，战斗1小时\"");
                Assert.Contains("Grid/0/Name  label \"三藏伏魔\"", screen);
                Assert.Contains("Grid/0/Desc  label \"12:00-12:30\\n\"", screen);
                Assert.DoesNotContain("UIResource/MobDailyHelpUI", screen);
                run.Do("click UIResource/MobDailyActionUI/Anchor/Panel/Actions/Grid/4/Btns/actionBtn");
                // The entry's action button joins with a SignUp tag in the same string field.
                Assert.Equal("SignUp", StringField(run.Request("C2S_JoinHeroesFight")));
            }
        }
    }
}
