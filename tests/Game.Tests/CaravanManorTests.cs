/*
 * Drives the game client through GameRun against a scripted server, then checks both what the
 * screens show and the exact bytes of the requests the client sends. Level45 edits the stock
 * role's account reply so the role logs in at level 45, OpenTrade walks the daily hub to the trade
 * window, and Items unpacks a text request into its ints and strings so a whole request can be
 * compared as one array. The two success tests follow the caravan and manor screens step by step.
 * The refusal test runs the Refusals handlers, so the first replies fail, and checks each message
 * shown; through Count it also checks that client-side checks sent no request.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Jobs 29-30: the trade caravan with its escort and intercepts (MobBuddhistUI, MobGoToWestUI), and
    /// the manor (MobGardenUI), own and a friend's; then their refusals.
    /// </summary>
    public class CaravanManorTests
    {
        /// <summary>
        /// Panel path prefixes: a test appends a child path to them, so each must end with a slash.
        /// </summary>
        const string Trade = "UIResource/MobBuddhistUI/Anchor/Panel/";
        const string West = "UIResource/MobGoToWestUI/Anchor/Panel/";
        const string Garden = "UIResource/MobGardenUI/Anchor/Panel/";
        const string Friends = "UIResource/MobFriendUI/Anchor/Panel/";
        /// <summary>The main screen's manor button, in the social group.</summary>
        const string ManorButton = "click UIResource/MobMainUI/Left/Panel/Menu/lvl2_Social/4zhuangyuan";
        /// <summary>The reply to a trade's start, pushed: it opens MobBuddhistUI at any level.</summary>
        const string Started = "text S2C_StartBuddhistSutra string Start int 1";

        /// <summary>The items of a text request (ints and strings), after its name.</summary>
        static List<object> Items(ReceivedRequest request)
        {
            // Layout read here: an int name length at offset 4, the name from offset 8, then
            // items, each a tag byte and a 4-byte int; with tag 2 the int is the byte length of a
            // UTF-8 string that follows it.
            byte[] data = request.Data;
            // Skips past the name: a four-byte name such as Info gives i = 4 + 4 + 4 = 12, the
            // first item's tag.
            int i = 4 + BitConverter.ToInt32(data, 4) + 4;
            List<object> items = new List<object>();
            // The loop stops exactly at the end of the data; a length that runs past the end makes
            // BitConverter or GetString throw rather than return a short list.
            while (i < data.Length)
            {
                byte tag = data[i++];
                int value = BitConverter.ToInt32(data, i);
                i += 4;
                // Every tag other than 2 is read as a plain int, so Agree, Tiger, 1 comes back as
                // two strings and a boxed int, which Assert.Equal compares item by item with an
                // object array.
                if (tag == 2)
                {
                    items.Add(Encoding.UTF8.GetString(data, i, value));
                    i += value;
                }
                else
                {
                    items.Add(value);
                }
            }
            return items;
        }

        /// <summary>The existing role, logged in at level 45 (the manor opens from 30).</summary>
        static string Level45()
        {
            string script = GameRun.ExistingRole();
            // If the script has no such account line, start is -1 and the IndexOf call that uses
            // it as a start throws.
            int start = script.IndexOf("  send S2C_GetAccountInfo", StringComparison.Ordinal);
            // Replace changes the copied line only if it holds this exact sequence; otherwise the
            // copy is unchanged and the role keeps its level.
            string account = script.Substring(start, script.IndexOf('\n', start) - start).Replace("u8 1 i16 1 i32 1001", "u8 1 i16 45 i32 1001");
            // A login handler and the edited account line are placed ahead of the whole unchanged
            // script, which still holds its own account line.
            return "on C2S_Login\n  send S2C_Login u8 1 u8 1\n" + account + "\n" + script;
        }

        /// <summary>The daily hub's trade entry (level 42 and up): the hub, its seventh entry, enter.</summary>
        static void OpenTrade(GameRun run)
        {
            run.Do("click UIResource/MobMainUI/Left/Panel/Menu/Normal");
            // The hub opens only after the click on Normal, so its seventh entry is awaited before
            // it is clicked.
            run.Until("UIResource/MobDailyUI/Anchor/Panel/Sel6/Obj6");
            run.Do("click UIResource/MobDailyUI/Anchor/Panel/Sel6/Obj6");
            run.Do("click UIResource/MobDailyUI/Anchor/Panel/enterBtn");
        }

        [Fact]
        public void CaravanInterceptsClearsTheCooldownInvitesAnEscortRefreshesTheEnvoyAndStartsATrade()
        {
            // At level 45 the role is above the trade's level 42 gate and the manor's level 30
            // gate, which the refusal test meets with the stock role.
            using (GameRun run = new GameRun(Level45()))
            {
                run.ToMainScreen();
                OpenTrade(run);
                // The enter button opens the trade window, and its info request carries the single
                // item Info.
                run.Until("Infos/Qujing  label \"今天还可以贸易[ffd130]2[-]次\"");
                Assert.Equal(new object[] { "Info" }, Items(run.Request("C2S_GetBuddhistSutraInfo")));

                run.Do("click " + Trade + "Road/picElement_0");
                // The first road entry asks for the intercept list; the request carries RobList
                // and the player name Tang, and the list's first row then shows that player, the
                // escort and the reward.
                Assert.Equal(new object[] { "RobList", "Tang" }, Items(run.Request("C2S_GetRobPlayerList")));
                string screen = run.Until("Grid/0/nameLabel  label \"玩家:[ffd130]Tang\"");
                Assert.Contains("Grid/0/escortorLabel  label \"护送好友:[ffd130]Lion\"", screen);
                Assert.Contains("Grid/0/rewardLabel  label \"拦截奖励:金币 [ffd130]4000  [-]声望 [ffd130]200\"", screen);
                run.Do("click " + Trade + "Rob/Pages/Grid/0/Rob/robBtn");
                Assert.Equal(new object[] { "Rob", "Tang" }, Items(run.Request("C2S_RobBuddhistSutra")));
                // After the intercept, the window shows what clearing the cooldown costs and how
                // many intercepts are left.
                screen = run.Until("Infos/LanjieGold  label \"[ff7200]10钻石\"");
                Assert.Contains("Infos/Lanjie  label \"今天还可以拦截[ffd130]2[-]次\"", screen);

                // Clearing goes through a confirm dialog, and the request it sends has no items at
                // all.
                run.Do("click " + Trade + "Infos/lanjieClearBtn");
                run.Until("您确定要花费[ff7200]10钻石[-]清除拦截冷却时间？");
                run.Do(GameRun.OkButton);
                Assert.Empty(Items(run.Request("C2S_ClearRobColdDown")));
                run.Until("清除拦截冷却时间成功");

                // The intercept panel is closed before the trade button is clicked; the envoy
                // window then replaces the trade window, as the DoesNotContain check confirms.
                run.Do("click " + Trade + "Rob/childCloseBtn");
                run.Do("click " + Trade + "Infos/qujingBtn");
                Assert.Equal(new object[] { "Envoy" }, Items(run.Request("C2S_GetEnvoyInfo")));
                screen = run.Until("Grid/0/info  label \"Tiger\\n剩余护送次数：3/5\"");
                Assert.Contains("RefreshCost  label \"花费[ff7200]20钻石[-]刷新[15f158]金霹\"", screen);
                Assert.Contains("Envoys/4/Reward  label \"[FF7200]甘道夫[-]  奖励：\\n金币:[ffd130]10000 [-]声望:[ffd130]500\"", screen);
                Assert.DoesNotContain("UIResource/MobBuddhistUI", screen);

                // An invite needs a selected friend, so the first friend row is clicked before
                // apply; the request names Tiger.
                run.Do("click " + West + "Friends/Grid/0/elementbg");
                run.Do("click " + West + "applyBtn");
                Assert.Equal(new object[] { "Apply", "Tiger" }, Items(run.Request("C2S_ApplyToEscort")));
                run.Until("邀请已发送");
                run.Do("click " + West + "refreshBtn");
                run.Until("您确定要花费[ff7200]20钻石[-]刷新[15f158]金霹[-]？");
                run.Do(GameRun.OkButton);
                Assert.Equal(new object[] { "Refresh" }, Items(run.Request("C2S_RefreshEnvoy")));
                // After the refresh, the cost rises from 20 to 40 diamonds and the selection moves
                // to envoy 1.
                screen = run.Until("RefreshCost  label \"花费[ff7200]40钻石[-]刷新[16d8e1]勒苟拉斯\"");
                Assert.Contains("Envoys/1/Sel  sprite Mob_Sel", screen);
                run.Do("click " + West + "GoToWest");
                // Starting closes the envoy window and brings back the trade window, whose road
                // now shows the escort sprite.
                Assert.Equal(new object[] { "Start" }, Items(run.Request("C2S_StartBuddhistSutra")));
                screen = run.Until("Infos/QujingCD  label \"贸易剩余时间：");
                Assert.Contains("Road/picElement_1  sprite Mob_Husong1", screen);
                Assert.DoesNotContain("UIResource/MobGoToWestUI", screen);

                // An invite pushed by the server raises a confirm dialog; accepting it sends
                // Agree, the inviter's name and the int 1.
                run.Push("text S2C_ApplyToEscort string Invite string Tiger");
                run.Until("Tiger邀请你护送贸易，是否接受邀请？");
                run.Do(GameRun.OkButton);
                Assert.Equal(new object[] { "Agree", "Tiger", 1 }, Items(run.Request("C2S_AgreeToEscort")));
                run.Until("你接受了Tiger的邀请");
            }
        }

        [Fact]
        public void ManorHarvestsSpeedsUpUpgradesTradesRaisesQualityAndHelpsAFriend()
        {
            using (GameRun run = new GameRun(Level45()))
            {
                run.ToMainScreen();
                run.Do("click UIResource/MobMainUI/Left/Panel/Menu/Social");
                run.Do(ManorButton);
                // The manor info request carries the role id 1001, from the account line, as an
                // int at offset 1.
                Assert.Equal(1001, BitConverter.ToInt32(run.Request("C2S_GetManorInfo").Data, 1));
                string screen = run.Until("Main/SpeedUpTimes  label \"今天剩余加速生产次数：[ffd130]3\"");
                Assert.Contains("Title  label \"[ffd130]我的庄园[-]\"", screen);
                Assert.Contains("iron/Num  label \"[e5f3f2]可收获[-][ffd130]120[-][e5f3f2]秘银\"", screen);
                Assert.Contains("feather/Num  label \"[e5f3f2]炎核制造中[-][ffd130](30%)[-]\\n[ffd130]45/150[-]\\n\"", screen);
                Assert.Contains("Grid/f0/NameLabel  label \"Tiger\"", screen);
                // Your own manor has no return button; the friend's manor below shows one.
                Assert.DoesNotContain("Main/returnBtn", screen);

                run.Do("click " + Garden + "Main/iron/ironGetBtn");
                // The pickup request holds the manor's id at offset 1 and a 0 byte at offset 5.
                byte[] pickup = run.Request("C2S_PickupManorProductivity").Data;
                Assert.Equal(1001, BitConverter.ToInt32(pickup, 1));
                Assert.Equal(0, pickup[5]);
                run.Until("收获秘银成功！");

                run.Do("click " + Garden + "Main/feather/speedUpBtn");
                // The dialog repeats the three speed-ups left that the main panel shows.
                run.Until("您是否花费[ff7f32]10[-]钻石，加速完成当前建筑的资源生产？\\n\\n今日剩余加速生产次数：[ffd130]3");
                run.Do(GameRun.OkButton);
                // The speed-up goes out as C2S_UseGoldMoney, holding a 16-bit 12 at offset 1 and a
                // 32-bit 2 at offset 3.
                byte[] speedUp = run.Request("C2S_UseGoldMoney").Data;
                Assert.Equal(12, BitConverter.ToInt16(speedUp, 1));
                Assert.Equal(2, BitConverter.ToInt32(speedUp, 3));

                run.Do("click " + Garden + "Main/iron/ironEnterBtn");
                // The iron building's enter button opens its detail panel, where the upgrade costs
                // 5000 gold.
                screen = run.Until("Detail/GoldCost  label \"消耗5000金币\"");
                Assert.Contains("Detail/BuildTitle  label \"矮人矿脉信息\"", screen);
                Assert.Contains("Detail/upgradeBtn/Label  label \"升 级\"", screen);
                run.Do("click " + Garden + "Detail/upgradeBtn");
                run.Until("升级需要花费[ffd130]5000金币[-]，是否升级？");
                run.Do(GameRun.OkButton);
                byte[] upgrade = run.Request("C2S_UpgradeManor").Data;
                // Bytes 1 and 2 of the upgrade request must be 0 and 1.
                Assert.Equal(new byte[] { 0, 1 }, new[] { upgrade[1], upgrade[2] });
                run.Until("矮人矿脉升级成功");

                run.Do("click " + Garden + "Detail/tradeBtn");
                // The row named t-1 is the black market. Selling to it sends 1 at byte 1, the
                // row's -1 as an int at offset 2, the 150 units from the dialog as an int at
                // offset 6, and zeros at bytes 18 and 19.
                run.Until("Grid/t-1/NameLabel  label \"黑市商人\"");
                run.Do("click " + Garden + "Trade/Pages/Grid/t-1/bg");
                run.Until("您是否确定以300金币的价格，出售150个秘银给黑市商人？");
                run.Do(GameRun.OkButton);
                byte[] sale = run.Request("C2S_ManorTrade").Data;
                Assert.Equal(1, sale[1]);
                Assert.Equal(-1, BitConverter.ToInt32(sale, 2));
                Assert.Equal(150, BitConverter.ToInt32(sale, 6));
                Assert.Equal(new byte[] { 0, 0 }, new[] { sale[18], sale[19] });
                run.Until("出售秘银成功，获得300金币");

                run.Do("click " + Garden + "Trade/tradeCloseBtn");
                run.Do("click " + Garden + "closeBtn");
                // Closing the trade and detail panels returns to the main panel, and the quality
                // button is awaited there before it is clicked.
                run.Until("Main/SelfUpgrade/iron/upLevelBtn");
                run.Do("click " + Garden + "Main/SelfUpgrade/iron/upLevelBtn");
                run.Until("您是否花费[ff7f32]30[-]钻石，大幅提高当前建筑的产量？");
                // The manor info requests are counted before confirming, so the wait below can
                // pick the next one, sent after the quality raise.
                int infos = Count(run, "C2S_GetManorInfo");
                run.Do(GameRun.OkButton);
                // The quality request carries a 0 byte at offset 1.
                Assert.Equal(0, run.Request("C2S_UpgradeManorQuality").Data[1]);
                run.Request("C2S_GetManorInfo", infos + 1);
                run.Do("wait 0.3");

                // A friend row opens that friend's manor in the same window: the title names
                // Tiger, the assists left are shown and a return button appears.
                run.Do("click " + Garden + "Friends/Pages/Grid/f0/bg");
                screen = run.Until("Title  label \"[ffd130]Tiger的庄园[-]\"");
                Assert.Contains("Main/StealTime  label \"剩余协助次数:3\"", screen);
                Assert.Contains("iron/Quality  label \"[16d8e1]大师入驻[-]\\n产量：[16d8e1]150\"", screen);
                Assert.Contains("Main/returnBtn", screen);
                run.Do("click " + Garden + "Main/iron/ironGetBtn");
                run.Until("您协助好友并额外获得了30个秘银！");
                // A pickup on the friend's manor is sent with the friend's id 1002, not the role's
                // 1001.
                Assert.Contains(run.Server.Requests, r => r.Key == "C2S_PickupManorProductivity" && BitConverter.ToInt32(r.Data, 1) == 1002);

                // The friend list opens the selected friend's manor by the friend's index.
                run.Do("click " + Garden + "closeBtn");
                run.Do("click UIResource/MobMainUI/Left/Panel/Menu/lvl2_Social/1friend");
                run.Until("Sel/Name  label \"Tiger\"");
                run.Do("click " + Friends + "List/Grid/0/bg");
                // Counted again so the assertion can take the second manor info request after the
                // garden button, and that one must carry 1002.
                infos = Count(run, "C2S_GetManorInfo");
                run.Do("click " + Friends + "Sel/gardenBtn");
                Assert.Equal(1002, BitConverter.ToInt32(run.Request("C2S_GetManorInfo", infos + 2).Data, 1));
                run.Until("Main/StealTime  label \"剩余协助次数:3\"");
            }
        }

        /// <summary>Refusals first: the caravan's and the manor's first replies are the script's refusals.</summary>
        const string Refusals = @"
on text C2S_GetBuddhistSutraInfo
  text S2C_GetBuddhistSutraInfo string Info int 0 int 0 int 0 int 0 int 0 int 10 int 20 int 1 string Tang int 300 int 2
on text C2S_GetRobPlayerList
  text S2C_GetRobPlayerList string RobList int 15
on text C2S_RobBuddhistSutra
  text S2C_RobBuddhistSutra string Rob int 5
on text C2S_ClearRobColdDown
  text S2C_ClearRobColdDown int 12
on text C2S_GetEnvoyInfo
  text S2C_GetEnvoyInfo string Envoy int 4 int 0 int 1000 int 50
on text C2S_GetEscortorList
  text S2C_GetEscortorList int 1 int 0
on text C2S_StartBuddhistSutra
  text S2C_StartBuddhistSutra string Start int 3
on C2S_GetManorInfo i32 1001
  send S2C_GetManorInfo u8 0 u8 1 i32 1001 i16 0 i16 0 i32 0 i32 0 i32 0 i32 0
on C2S_PickupManorProductivity i32 1001
  send S2C_PickupManorProductivity u8 0 u8 2 i32 1001 i32 0
on C2S_UpgradeManor
  send S2C_UpgradeManor u8 2 u8 0 u8 1
on C2S_ManorTrade
  send S2C_ManorTrade u8 9 i32 0 i32 0 i32 0 i32 0
";

        /// <summary>
        /// Counts the logged requests under a key. A test reads this before an action and compares
        /// it afterwards, or asserts it stays 0 where a client-side check must block the send.
        /// </summary>
        static int Count(GameRun run, string key)
        {
            return Array.FindAll(run.Server.Requests, r => r.Key == key).Length;
        }

        [Fact]
        public void CaravanAndManorRefusalsShowTheirMessagesAndTheClientChecksSendNothing()
        {
            // The stock role runs with the Refusals handlers and is below the trade's level, so
            // the hub shows the level message instead of opening the window.
            using (GameRun run = new GameRun(GameRun.ExistingRole(Refusals)))
            {
                run.ToMainScreen();
                OpenTrade(run);
                run.Until("等级不足42级");
                run.Do("click UIResource/MobDailyUI/Anchor/Panel/closeBtn");
                // The pushed start reply opens the trade window despite the level; the Refusals
                // info then shows no escorts or trades left and hides the trade button.
                run.Push(Started);
                string screen = run.Until("Infos/Husong  label \"今天的护送次数已用尽\"");
                Assert.Contains("Infos/Qujing  label \"今天还可以贸易[ffd130]0[-]次\"", screen);
                Assert.DoesNotContain("Infos/qujingBtn", screen);
                // The first list reply is the Refusals one, so the first click only shows a
                // message and the second opens the list.
                run.Do("click " + Trade + "Road/picElement_0");
                run.Until("目标贸易已结束");
                run.Do("click " + Trade + "Road/picElement_0");
                run.Until("Grid/0/nameLabel");
                // The Refusals info leaves no intercepts, so this click shows a message; the count
                // below shows no intercept request went out.
                run.Do("click " + Trade + "Rob/Pages/Grid/0/Rob/robBtn");
                run.Until("今日的拦截次数已用尽");
                // This pushed info starts an intercept cooldown, so the next click is stopped
                // before sending.
                run.Push("text S2C_GetBuddhistSutraInfo string Info int 1 int 2 int 4 int 300 int 0 int 10 int 20 int 1 string Tang int 300 int 2");
                run.Until("Infos/LanjieGold  label \"[ff7200]10钻石\"");
                run.Do("click " + Trade + "Rob/Pages/Grid/0/Rob/robBtn");
                run.Until("拦截冷却中");
                Assert.Equal(0, Count(run, "C2S_RobBuddhistSutra"));
                // Clearing the cooldown is refused with a message about too few diamonds.
                run.Do("click " + Trade + "Infos/lanjieClearBtn");
                run.Until("清除拦截冷却时间？");
                run.Do(GameRun.OkButton);
                run.Until("钻石不足");
                // With the cooldown at 0, the trade button is back and the intercept click gets
                // past the cooldown check to a different message.
                run.Push("text S2C_GetBuddhistSutraInfo string Info int 1 int 2 int 4 int 0 int 0 int 10 int 20 int 1 string Tang int 300 int 2");
                run.Until("Infos/qujingBtn");
                run.Do("click " + Trade + "Rob/Pages/Grid/0/Rob/robBtn");
                run.Until("目标已被抢光了");

                // The Refusals envoy reply puts the envoy at the top, so refresh is refused. Apply
                // with no friend selected and start with no trades left also only show messages,
                // and the envoy window stays open.
                run.Do("click " + Trade + "Infos/qujingBtn");
                run.Until("RefreshCost  label \"已到最高\"");
                run.Do("click " + West + "refreshBtn");
                run.Until("使者已是[FF7200]唐僧[-]，无法继续刷新");
                run.Do("click " + West + "applyBtn");
                run.Until("请先选择邀请护送的好友");
                run.Do("click " + West + "GoToWest");
                screen = run.Until("今日的贸易次数已用尽");
                Assert.Contains("UIResource/MobGoToWestUI", screen);
                // Neither refresh nor apply reached the server.
                Assert.Equal(0, Count(run, "C2S_RefreshEnvoy") + Count(run, "C2S_ApplyToEscort"));
                run.Do("click " + West + "closeBtn");

                // The manor opens from level 30; after the refusal the window is listed as open, so
                // the next click closes it and the one after opens it.
                run.Do("click UIResource/MobMainUI/Left/Panel/Menu/Social");
                // The stock role is below level 30, so the manor button only shows the not-open
                // message.
                run.Do(ManorButton);
                run.Until("农庄尚未开放");
                // Pushes a modify notify that the level label then shows as 45, which opens the
                // manor button.
                run.Push("send S2C_NotifyModified i16 9 i32 44 i32 45");
                run.Until("TopLeft/Panel/Level  label \"45\"");
                run.Do(ManorButton);
                run.Do(ManorButton);
                // The first manor info reply is the Refusals one, so the window shows the failure
                // and its main panel never appears.
                run.Until("获取庄园信息失败！");
                Assert.DoesNotContain(Garden + "Main", run.Do("show"));
                run.Do(ManorButton);
                run.Do(ManorButton);
                // The second info request gets a real reply, so the main panel shows.
                run.Until("Main/iron/ironGetBtn");
                run.Do("click " + Garden + "Main/iron/ironGetBtn");
                // Pickup, and then the upgrade below, get the Refusals replies, which show their
                // messages.
                run.Until("还未完成生产，请稍后再来吧。");
                run.Do("click " + Garden + "Main/iron/ironEnterBtn");
                run.Until("Detail/upgradeBtn");
                run.Do("click " + Garden + "Detail/upgradeBtn");
                run.Until("是否升级？");
                run.Do(GameRun.OkButton);
                run.Until("金币不足");
                run.Do("click " + Garden + "Detail/tradeBtn");
                run.Do("click " + Garden + "Trade/Pages/Grid/t0/bg");
                // Row t0 is Tiger, buying at 750 gold.
                run.Until("您是否确定以750金币的价格，出售150个秘银给Tiger？");
                run.Do(GameRun.OkButton);
                // The first sale carries 1 at byte 19 and draws the not-in-demand prompt.
                // Confirming sends a second sale with 0 there, 0 at byte 1 and Tiger's 1002 as the
                // int at offset 2.
                Assert.Equal(1, run.Request("C2S_ManorTrade").Data[19]);
                run.Until("您卖出的材料并不是热卖，是否继续？");
                run.Do(GameRun.OkButton);
                byte[] again = run.Request("C2S_ManorTrade", 2).Data;
                Assert.Equal(0, again[1]);
                Assert.Equal(1002, BitConverter.ToInt32(again, 2));
                Assert.Equal(0, again[19]);
                run.Until("出售秘银成功，获得300金币");

                run.Do("click UIResource/MobMainUI/Left/Panel/Menu/lvl2_Social/1friend");
                run.Until("Sel/Name  label \"Tiger\"");
                // The second friend row is Lion, whose manor is not open, so a message shows
                // instead of the window.
                run.Do("click " + Friends + "List/Grid/1/bg");
                run.Do("click " + Friends + "Sel/gardenBtn");
                run.Until("[ffd130]Lion[-][e5f3f2]的庄园还未开启");
            }
        }
    }
}
