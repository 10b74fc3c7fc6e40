/*
 * Drives the social jobs: rankings, friends, chat, the guild pages and the family offering, each
 * test from a fresh GameRun at the main screen. Clicks and typed text go through GameRun.Do, and
 * screen text is awaited with Until. Sent requests are checked by their raw bytes: byte 0 is the
 * opcode, names sit in fixed 64-byte fields decoded by Text, chat text is length-prefixed and read
 * by Message, and text-protocol items are read with GameRun.TextInt. The last test puts its own
 * reply blocks first, and checks that refused or invalid input shows its message and either sends
 * no request or gets the refusal back.
 */
using System;
using System.Text;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Jobs 31-35 from the main screen: guild, family offering, friends and PK, chat, rankings.
    /// </summary>
    public class SocialTests
    {
        /// <summary>
        /// Path prefixes of the windows the tests use; each is joined with a child path for clicks
        /// and for matching lines of the "show" output.
        /// </summary>
        const string Rankings = "UIResource/MobRankingUI/Anchor/Panel/";
        const string Friends = "UIResource/MobFriendUI/Anchor/Panel/";
        const string Chat = "UIResource/MobChatUI/Anchor/Panel/";
        const string TongApply = "UIResource/MobTongApplyUI/Anchor/Panel/";
        const string Tong = "UIResource/MobTongUI/Anchor/Panel/";

        /// <summary>The request's UTF-8 text from offset on, up to its first zero byte.</summary>
        static string Text(ReceivedRequest request, int offset)
        {
            // IndexOf gives -1 when no zero byte follows the offset; the text then runs to the end
            // of the data.
            int end = Array.IndexOf(request.Data, (byte)0, offset);
            // For a name at offset 1 in a request whose bytes are opcode, "Wolf", 0, the zero is
            // found at 5, so 4 bytes are decoded into "Wolf".
            return Encoding.UTF8.GetString(request.Data, offset, (end < 0 ? request.Data.Length : end) - offset);
        }

        /// <summary>A chat request's message: an i16 byte count after the channel, then UTF-8.</summary>
        static string Message(ReceivedRequest chat)
        {
            // Byte 1 is the channel, bytes 2-3 the i16 byte count, and the text starts at 4.
            // Because the count is in bytes, Chinese text, which takes 3 bytes per character in
            // UTF-8, is read whole.
            return Encoding.UTF8.GetString(chat.Data, 4, BitConverter.ToInt16(chat.Data, 2));
        }

        /// <summary>In MobTongApplyUI: founds the guild Dragons for gold, which opens MobTongUI.</summary>
        static void CreateGuild(GameRun run)
        {
            // Needs the guild-apply window to be open already; each step waits for the next
            // control, since the window builds over several frames.
            run.Until(TongApply + "Prompt/createBtn");
            run.Do("click " + TongApply + "Prompt/createBtn");
            run.Until(TongApply + "Create/name");
            run.Do("type " + TongApply + "Create/name Dragons");
            run.Do("click " + TongApply + "Create/moneyCreateBtn");
            // The gold prompt appears only for a name that passes the client's check, so the OK
            // click here is what sends the create request.
            run.Until("是否花费[ffff00]10000金币[-]创建军团");
            run.Do(GameRun.OkButton);
        }

        /// <summary>
        /// Decodes the whole request as UTF-8 and searches it, so it matches a name wherever it
        /// sits; the other bytes may decode as replacement characters, but the name itself still
        /// matches.
        /// </summary>
        static bool Holds(ReceivedRequest request, string text)
        {
            return Encoding.UTF8.GetString(request.Data).Contains(text);
        }

        [Fact]
        public void RankingsAskForEachBoardAndShowItsRows()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                run.Do("click UIResource/MobMainUI/TopRight/Panel/RightUp/1RankingBtn");
                ReceivedRequest level = run.Request("C2S_GetTopSystemData");
                // The board number is the i16 right after the opcode: 0 for the board that opens
                // first, and 1 after the credit tab.
                Assert.Equal(0, BitConverter.ToInt16(level.Data, 1));
                Assert.Equal(50, BitConverter.ToInt32(level.Data, 7));
                string screen = run.Until("Tiger");
                Assert.Contains("45级(+37%)", screen);
                // The player's own rank line is present even on the first board; the credit board
                // instead shows the not-ranked text.
                Assert.Contains("SelfRank  label", screen);
                run.Do("click " + Rankings + "Total/btn_total_credit");
                Assert.Equal(1, BitConverter.ToInt16(run.Request("C2S_GetTopSystemData", 2).Data, 1));
                run.Until("您尚未进入该榜单");
            }
        }

        [Fact]
        public void FriendsListAddRemoveAndChallenge()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                run.Do("click UIResource/MobMainUI/Left/Panel/Menu/lvl2_Social/1friend");
                // Opening the window asks for the list once; the add and remove steps below each
                // trigger another list request, which makes counts 2 and 3.
                run.Request("C2S_GetFriendList");
                string screen = run.Until("Sel/Name  label \"Tiger\"");
                Assert.Contains("2/20", screen);
                // Selecting the second row shows that friend's offline status.
                run.Do("click " + Friends + "List/Grid/1/bg");
                run.Until("状态: [-][ffd130]离线");
                run.Do("type " + Friends + "Add/textbg Wolf");
                run.Do("click " + Friends + "Add/addBtn");
                // The add request holds the typed name from offset 1, read up to its zero byte.
                Assert.Equal("Wolf", Text(run.Request("C2S_AddFriend"), 1));
                run.Until("你已成功关注了Wolf");
                run.Request("C2S_GetFriendList", 2);
                run.Do("click " + Friends + "List/Grid/1/Btns/deleteBtn");
                run.Until("您是否取消对[ffd130]Lion[-]的关注？");
                run.Do(GameRun.OkButton);
                Assert.Equal("Lion", Text(run.Request("C2S_RemoveFriend"), 1));
                run.Request("C2S_GetFriendList", 3);
                // Runs frames after the removal so the refreshed list and the selection settle
                // before the PK button is clicked.
                run.Do("wait 0.5");
                run.Do("click " + Friends + "Sel/pkBtn");
                run.Until("进行切磋？");
                run.Do(GameRun.OkButton);
                // The PK request is checked only for containing the selected friend's name,
                // whatever its layout.
                Assert.True(Holds(run.Request("C2S_PK_Friend"), "Tiger"));
            }
        }

        [Fact]
        public void ChatSendsOnTheChannelShowsLinesAndNameLinksAndServerNotices()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                run.Do("click UIResource/MobMainUI/Bottom/Panel/ChatObj/chatBtn");
                run.Until(Chat + "Channel  label \"[e5f3f2]当前:[-][ffd130]世界频道\"");
                run.Do("type " + Chat + "textbg 你好");
                run.Do("click " + Chat + "enterBtn");
                ReceivedRequest world = run.Request("C2S_Chat");
                // World channel: byte 1 of the chat request is 0.
                Assert.Equal(0, world.Data[1]);
                Assert.Equal("你好", Message(world));
                string screen = run.Until(Chat + "Chat/nguilink(Clone)  label \"[ffd130]Tiger[-]\"");
                // The main screen's chat strip shows the line too, tagged with the channel and the
                // sender's name.
                Assert.Contains("ChatObj/Chat/nguilabel(Clone)  label \"[e5f3f2][e5f3f2]<世界>[-][ffd130]Hero[-] 大家好[-]\"", screen);
                // The sender's name is a link: its card, then a private line to it.
                run.Do("click " + Chat + "Chat/nguilink(Clone)");
                run.Until("PlayerInfo/Info  label \"[ffd130]Tiger[-]\\n[ffd130]45[-][e5f3f2]级[-][ff7f32]<VIP5>\"");
                run.Do("click " + Chat + "PlayerInfo/addTongBtn");
                // The name card's guild-invite button sends the clicked player's name from offset
                // 1.
                Assert.Equal("Tiger", Text(run.Request("C2S_InviteJoinFamily"), 1));
                run.Do("click " + Chat + "Chat/nguilink(Clone)");
                run.Until(Chat + "PlayerInfo/chatBtn");
                run.Do("click " + Chat + "PlayerInfo/chatBtn");
                run.Until(Chat + "Channel  label \"Tiger\"");
                run.Do("type " + Chat + "textbg 嗨");
                run.Do("click " + Chat + "enterBtn");
                // A private line goes out as a slash, the name, a space, then the text, on the
                // second chat request.
                Assert.Equal("/Tiger 嗨", Message(run.Request("C2S_Chat", 2)));
                // A system line that starts with a name still shows the name as a link, as it
                // arrives and when the tab is drawn again.
                run.Do("click " + Chat + "Tabs/systemchannel");
                // Pushed while the system tab is open, so the line is drawn as it arrives; the tab
                // switches below make it draw again from the stored lines.
                run.Server.Push(ReplyScript.BuildMessage("send S2C_Chat i32 1002 i32 45 i32 5 u8 1 u8 0 str64 \"Tiger\" s16 \"Tiger进入了游戏\""));
                Assert.Contains(Chat + "Chat/nguilink(Clone)  label \"[ffd130]Tiger[-]\"", run.Until(Chat + "Chat/nguilabel(Clone)  label \"进入了游戏\""));
                run.Do("click " + Chat + "Tabs/worldchannel");
                run.Do("click " + Chat + "Tabs/systemchannel");
                Assert.Contains(Chat + "Chat/nguilink(Clone)  label \"[ffd130]Tiger[-]\"", run.Until(Chat + "Chat/nguilabel(Clone)  label \"进入了游戏\""));
                // Type 2 is a floating message, type 3 a message box.
                run.Server.Push(ReplyScript.BuildMessage("send S2C_Chat i32 0 i32 0 i32 0 u8 2 u8 0 str64 \"\" s16 \"活动开始\""));
                run.Until("MobMessageLabelUI/Anchor/Panel/Label/Text  label \"[FFFFFF]活动开始[-]\"");
                run.Server.Push(ReplyScript.BuildMessage("send S2C_Chat i32 0 i32 0 i32 0 u8 3 u8 0 str64 \"\" s16 \"服务器维护\""));
                run.Until("MobMessageBoxUI/Anchor/Panel/Text  label \"服务器维护\"");
            }
        }

        [Fact]
        public void GuildListApplyCreateAndItsPages()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                run.Do("click UIResource/MobMainUI/Left/Panel/Menu/lvl2_Social/0tong");
                // Waits for the second row's applying label, which proves the whole list has been
                // drawn before it is checked for the guild name and the level requirement.
                string screen = run.Until("Grid/1/applyInBtn/Label  label \"申请中\"");
                Assert.Contains("Dragons", screen);
                Assert.Contains("需要等级达到[ffff00]10[-]级", screen);
                run.Do("click " + TongApply + "List/Grid/0/applyInBtn/applyInBtn");
                run.Until("Desc  label \"加入军团:[80f080]Dragons[-] 等级:3\\n请输入留言：\"");
                run.Do("type UIResource/MobTongUIAlterAnnounce/Anchor/Panel/Edit 请收下我");
                run.Do("click UIResource/MobTongUIAlterAnnounce/Anchor/Panel/Ok/ok");
                ReceivedRequest apply = run.Request("C2S_ApplyJoinFamily");
                Assert.Equal("Dragons", Text(apply, 1));
                // The guild name fills the 64-byte field at bytes 1-64, so the message's i32 byte
                // count sits at 65 and its text starts at 69.
                Assert.Equal("请收下我", Encoding.UTF8.GetString(apply.Data, 69, BitConverter.ToInt32(apply.Data, 65)));
                run.Until("申请已提交");
                CreateGuild(run);
                ReceivedRequest create = run.Request("C2S_CreateFamily");
                Assert.Equal("Dragons", Text(create, 1));
                // The founding request has the name from offset 1, and the byte right after the
                // 64-byte field, at 65, is 0.
                Assert.Equal(0, create.Data[65]);
                // The guild's pages: its info, members, applications and construction.
                screen = run.Until(Tong + "Info/Announce  label \"团结就是力量\"");
                Assert.Contains("Info/Events/Text  label \"[ffff00]Tiger[-]加入了军团\\n\"", screen);
                Assert.Contains("Info/alterannounce", screen);
                run.Do("click " + Tong + "Titles/memberTitle");
                screen = run.Until("Grid/1/operate/operateUI/kick");
                // The first member row has no operate buttons, while the second has a kick button.
                Assert.DoesNotContain("Grid/0/operate/operateUI", screen);
                run.Do("click " + Tong + "Member/List/Grid/1/operate/operateUI/kick");
                run.Until("您确定将[ffff00]Tiger[-]请出军团吗");
                run.Do(GameRun.OkButton);
                Assert.Equal("Tiger", Text(run.Request("C2S_DismissFamilyMember"), 1));
                run.Do("click " + Tong + "Titles/applicationTitle");
                run.Until("words  label \"请收下我\"");
                run.Do("click " + Tong + "Application/List/Grid/0/operate/operateUI/agree");
                ReceivedRequest approval = run.Request("C2S_ApprovalFamilyApplication");
                Assert.Equal("Wolf", Text(approval, 1));
                // The approval request has the applicant's name from offset 1, and its byte at 65
                // is 1 for agree.
                Assert.Equal(1, approval.Data[65]);
                run.Do("click " + Tong + "Titles/buildTitle");
                run.Until("总计：5250");
                run.Do("click " + Tong + "Build/Offers/1offer/Btn/btnOffer");
                run.Until("您确定花费[ff0000]1000金币[-]提升[ffff00]10[-]点贡献度吗");
                run.Do(GameRun.OkButton);
                // The i32 after the opcode is 10, the contribution points named in the
                // confirmation prompt.
                Assert.Equal(10, BitConverter.ToInt32(run.Request("C2S_DonateFamily").Data, 1));
                run.Until("捐献成功");
                run.Do("click " + Tong + "Titles/actionTitle");
                run.Until("Action/Grow/001/desc  label \"[15f158]20[FF7200]钻石[-]\\n生长度+50[-]\"");
                run.Do("click " + Tong + "Action/Grow/001/btnadd");
                // Item 0 of the text request is 20, the diamond cost on the button's label.
                // TextInt skips the 8-byte header and the name, whose length is at offset 4, then
                // 5 bytes per item and the item's 1-byte type tag: with a 10-byte name, item 0 is
                // read at 19.
                Assert.Equal(20, GameRun.TextInt(run.Request("C2S_FamilyWater"), 0));
                run.Until("浇灌成功");
                run.Do("click " + Tong + "Action/Learn/1/btnbook");
                ReceivedRequest learn = run.Request("C2S_FamilyLearn");
                // The three integer items of the learn request; the clicked slot is the one named
                // 1, and its label then shows the player's name.
                Assert.Equal(new[] { 1, 0, 0 }, new[] { GameRun.TextInt(learn, 0), GameRun.TextInt(learn, 1), GameRun.TextInt(learn, 2) });
                run.Until("Action/Learn/1/Label  label \"Hero\"");
                run.Do("click " + Tong + "Titles/fightTitle");
                run.Until("Fight/BossName  label \"[aa5500]山贼\"");
                run.Do("click " + Tong + "Fight/jxTop");
                // The fight page's ranking button fills the ranking text with two lines, in the
                // order the reply gives them.
                run.Until("Top/Content  label \"第1名  Tiger  祭血3次\\n第2名  Hero  祭血1次\\n\"");
                // Guild notices: an invitation asks, a new member shows in the chat.
                run.Server.Push(ReplyScript.BuildMessage("send S2C_FamilyNotice u8 6 str64 Tiger str64 Eagles"));
                // The invitation push opens a confirmation; OK sends the reply request.
                run.Until("[ffcf00]Tiger[-]邀请你加入[ffcf00]Eagles[-]");
                run.Do(GameRun.OkButton);
                ReceivedRequest reply = run.Request("C2S_ReplyInviteJoinFamily");
                Assert.Equal(1, reply.Data[1]);
                // The reply's byte 1 is 1 after OK, and the inviting guild's name is read from
                // offset 66.
                Assert.Equal("Eagles", Text(reply, 66));
                run.Server.Push(ReplyScript.BuildMessage("send S2C_FamilyNotice u8 1 str64 Wolf str64 Dragons"));
                // A new-member notice shows as text on screen, with no confirmation needed.
                run.Until("Wolf加入军团");
            }
        }
    
        [Fact]
        public void FamilyOfferingDrawsSkipsTheCountdownAndShowsItsRanking()
        {
            // Prefix of the offering window, used only in this test.
            const string Offer = "UIResource/MobFamilyOffer/Anchor/Panel/";
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                run.Do("click UIResource/MobMainUI/Left/Panel/Menu/lvl2_Social/0tong");
                CreateGuild(run);
                // The guild page with its name label must be up before the action tab can be
                // clicked.
                run.Until(Tong + "Info/Name  label \"Dragons\"");
                run.Do("click " + Tong + "Titles/actionTitle");
                run.Until(Tong + "Action/btnoffer");
                run.Do("click " + Tong + "Action/btnoffer");
                run.Request("C2S_OpenFamilyOffer");
                // Opening the offering shows the lucky numbers and all draws left for the week.
                string screen = run.Until("LuckNum  label \"幸运数字 [87CEEB]4， 0， 7[-]\"");
                Assert.Contains("Remain  label \"您本周剩余抽奖次数：[DA70D6]5/5[-]\"", screen);
                run.Do("click " + Offer + "offer");
                run.Request("C2S_FamilyOffer");
                run.Until("本次抽奖获得国王好感:\\n[00ff00]300(100X3)[-]");
                run.Do(GameRun.OkButton);
                // One draw uses up one of the week's five draws; the result box must be closed
                // with OK first.
                run.Until("Remain  label \"您本周剩余抽奖次数：[DA70D6]4/5[-]\"");
                // The countdown after a draw: the button skips it for diamonds.
                run.Until("offer/Label  label \"加速\"");
                run.Do("click " + Offer + "offer");
                // During the countdown the button reads speed-up. Clicking it sends an accelerate
                // request whose item 0 is 1, before any cost prompt appears.
                Assert.Equal(1, GameRun.TextInt(run.Request("C2S_FamilyAccelerateByGold"), 0));
                run.Until("本次刷新花费[f08519]10钻石[-]");
                run.Do(GameRun.OkButton);
                // Confirming the price sends a second accelerate request, this time with item 0
                // set to 0; the button then reads draw again.
                Assert.Equal(0, GameRun.TextInt(run.Request("C2S_FamilyAccelerateByGold", 2), 0));
                run.Until("offer/Label  label \"抽奖\"");
                run.Do("click " + Offer + "rank_btn");
                run.Request("C2S_OpenFamilyRankUI");
                screen = run.Until("CurReward  label \"当前军团好感度：[F0FFFF]300[-]\\n奖励：[ffff00]1000金币 20声望[-]\"");
                // The ranking page shows the guild's favour from the draw, the reward, and the
                // other member's name.
                Assert.Contains("Tiger", screen);
                // The week's settlement: joining the ranking when the draws close, then the result.
                run.Server.Push(ReplyScript.BuildMessage("text S2C_FamilyOfferJoinSettledTime int 1 int 2"));
                // The settled-time push makes the client send the join-rank request and then open
                // the offering again, which is the second open request.
                run.Request("C2S_JoinRank");
                run.Request("C2S_OpenFamilyOffer", 2);
                run.Server.Push(ReplyScript.BuildMessage("text S2C_FamilySettleResult string 本周军团排名第1"));
                // The settlement result arrives as text and is shown in a message box.
                run.Until("MobMessageBoxUI/Anchor/Panel/Text  label \"本周军团排名第1\"");
            }
        }
    
        [Fact]
        public void EmptyNamesRefusalsAndPermissionsShowTheirMessagesAndSendNothing()
        {
            // The guild as a plain member (post 1); a refused follow; a refused founding (too little gold).
            string script = GameRun.ExampleScript;
            // Takes the example script's family-info send line, from its first match to the end of
            // that line. If the line were missing, IndexOf would give -1 and Substring would
            // throw, so the test fails at once.
            int start = script.IndexOf("  send S2C_GetFamilyInfo", StringComparison.Ordinal);
            // Changes the u8 value in front of "bytes" from 4 to 1. If that exact text were
            // absent, Replace would change nothing and the example's reply would be sent as it is.
            string info = script.Substring(start, script.IndexOf('\n', start) - start).Replace(" u8 4 bytes ", " u8 1 bytes ");
            // These blocks come before the example's. The follow-Nobody reply is a refusal. The
            // founding reply answers the first request that gets through, and the test expects the
            // next founding to reach the guild page.
            string before = "on C2S_GetFamilyInfo\n" + info + "\non C2S_AddFriend\n  send S2C_AddFriend u8 4 str64 Nobody\n"
                + "on C2S_CreateFamily\n  send S2C_CreateFamily u8 9\n";
            using (GameRun run = new GameRun(GameRun.ExistingRole(before)))
            {
                run.ToMainScreen();
                run.Do("click UIResource/MobMainUI/Left/Panel/Menu/lvl2_Social/1friend");
                run.Until(Friends + "Sel/Name  label \"Tiger\"");
                // A click on add with the field empty must send nothing; the Single check below
                // counts only the request for Nobody.
                run.Do("click " + Friends + "Add/addBtn");
                run.Do("type " + Friends + "Add/textbg Nobody");
                run.Do("click " + Friends + "Add/addBtn");
                // The refusal from the reply block shows as a message.
                run.Until("未找到你要关注的玩家！");
                Assert.Single(run.Server.Requests, r => r.Key == "C2S_AddFriend");
                run.Do("click " + Friends + "closeBtn");

                // Chat: an empty line, and a whisper with no one chosen, are not sent.
                run.Do("click UIResource/MobMainUI/Bottom/Panel/ChatObj/chatBtn");
                run.Until(Chat + "enterBtn");
                // Enter with an empty field, then a whisper with no player chosen; after frames
                // have run, neither may have sent a chat request.
                run.Do("click " + Chat + "enterBtn");
                run.Do("click " + Chat + "Tabs/friendchannel");
                run.Until(Chat + "Channel  label \"[e5f3f2]选择密聊玩家\"");
                run.Do("type " + Chat + "textbg 嗨");
                run.Do("click " + Chat + "enterBtn");
                run.Do("wait 0.5");
                Assert.DoesNotContain(run.Server.Requests, r => r.Key == "C2S_Chat");
                run.Do("click " + Chat + "closeBtn");

                // The guild: the name check, the refused founding, then as a plain member.
                run.Do("click UIResource/MobMainUI/Left/Panel/Menu/lvl2_Social/0tong");
                run.Until(TongApply + "Prompt/createBtn");
                run.Do("click " + TongApply + "Prompt/createBtn");
                run.Until(TongApply + "Create/moneyCreateBtn");
                run.Do("click " + TongApply + "Create/moneyCreateBtn");
                // The empty name fails the client's length rule, so no founding request is sent.
                run.Until("要求军团名长度为[ffff00]1-8个汉字或1-24个字符[-]");
                Assert.DoesNotContain(run.Server.Requests, r => r.Key == "C2S_CreateFamily");
                run.Do("click " + TongApply + "Create/createcancelBtn");
                CreateGuild(run);
                // The first real founding gets the gold refusal from the reply block.
                run.Until("[ff0000]金币不足[-]");
                run.Do("click " + TongApply + "Create/createcancelBtn");
                CreateGuild(run);
                // The second founding reaches the guild page. As a plain member the announcement
                // edit button is missing.
                string screen = run.Until(Tong + "Info/Name  label \"Dragons\"");
                Assert.DoesNotContain("Info/alterannounce", screen);
                run.Do("click " + Tong + "Info/btnLeaveTong");
                run.Until("您确定要离开军团吗");
                run.Do(GameRun.OkButton);
                run.Request("C2S_QuitFamily");
                // The quit request is sent after the confirmation, and the answer shows the
                // leader-cannot-quit message.
                run.Until("[ff0000]团长不能退出[-]");
                run.Do("click " + Tong + "Titles/fightTitle");
                run.Until("Fight/BossName");
                run.Do("click " + Tong + "Fight/jxbtn");
                // The blood offering needs level 35. The client shows this message and sends no
                // family-fight request containing getJx.
                run.Until("对不起，此操作需要35级。");
                Assert.DoesNotContain(run.Server.Requests, r => r.Key == "C2S_FamilyFight" && Holds(r, "getJx"));
            }
        }
    }
}
