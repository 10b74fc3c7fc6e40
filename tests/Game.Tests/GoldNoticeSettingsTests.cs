/*
 * Drives the game client against a scripted server to check gold spending, recharge and VIP,
 * notices and mail, and the settings and feedback screens. Each test starts a GameRun for an
 * existing role and reaches the main screen. It then clicks UI paths and waits for labels to
 * appear. Finally it decodes the requests the client sent. Push injects server messages in the
 * reply script's text form (a message name followed by typed fields), so a test can change state
 * such as the level or the buys left partway through a run. Request offsets start at 1, after each
 * captured request's first byte.
 */
using System;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 41-44: recharge and VIP, spending gold, notices and mail, settings and feedback.</summary>
    public class GoldNoticeSettingsTests
    {
        /// <summary>
        /// Click prefix for the main screen's top-left panel; each step appends a button name, e.g.
        /// Main + "addtili".
        /// </summary>
        const string Main = "click UIResource/MobMainUI/TopLeft/Panel/";

        /// <summary>
        /// The level push to 21 comes first because the refusal test shows silver buying is refused
        /// below that level. The gold request's i16 at offset 1 is 1 for stamina and 2 for silver.
        /// </summary>
        [Fact]
        public void SpendingGoldBuysStaminaAndSilverWithTheScriptedPrices()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                run.Push("send S2C_NotifyModified i16 16 i32 5 i32 5");       // 5 stamina buys left
                run.Push("send S2C_NotifyModified i16 9 i32 20 i32 21");      // level 21
                // Waiting for the level-up digit sprite ensures the level change is handled before
                // the buy buttons are clicked.
                run.Until("MobLevelUpUI/Anchor/Panel/Show/Num/Ones  sprite LvN01");
                run.Do(Main + "addtili");
                Assert.Equal(1, BitConverter.ToInt16(run.Request("C2S_UseGoldMoney").Data, 1));
                run.Until("购买体力成功！");
                // The stamina label is checked only after the success text, so it reflects the
                // handled purchase reply.
                run.Until("TopLeft/Panel/Act  label \"140/200\"");

                run.Do(Main + "buymoneyBtn");
                run.Until("暴击获得3000金币");
                run.Push("send S2C_NotifyModified i16 17 i32 5 i32 5");       // 5 silver buys left
                // The silver window is already open when the buys-left count is pushed; the
                // half-second wait lets the push land before buyBtn is clicked.
                run.Do("wait 0.5");
                run.Do("click UIResource/MobBuyMoneyUI/Anchor/Panel/buyBtn");
                // Passing 2 waits for the second C2S_UseGoldMoney, because the stamina purchase
                // produced the first.
                Assert.Equal(2, BitConverter.ToInt16(run.Request("C2S_UseGoldMoney", 2).Data, 1));
                run.Until("购买金币成功！");
                run.Until("TopLeft/Panel/Silver  label \"2000\"");
                // The pushed 5 buys drop to 4 after one silver purchase.
                run.Until("Remain  label \"[ffcf00]剩余次数：[-][15f158]4次[-]\"");
            }
        }

        /// <summary>
        /// No level or buys-left push happens here, so both buttons must refuse on the client. The
        /// final assertion proves that no gold request was sent.
        /// </summary>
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

        /// <summary>
        /// The announcement is checked twice: once when it opens by itself and again after
        /// AnnounBtn reopens it.
        /// </summary>
        [Fact]
        public void OfflineMessagesAnnouncementAndMarqueeShowTheServersTexts()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                // The announcement opens by itself at login; its button opens it again later.
                const string Content = "MobAnnounUI/Anchor/Panel/Content  label \"欢迎来到游戏！周末双倍经验。\"";
                run.Until(Content);
                run.Do("click UIResource/MobAnnounUI/Anchor/Panel/close");
                // The mail button has to exist before it is clicked; it is gone once no rows are
                // left (checked below).
                run.Until("RightUp/NoticeMail/noticemailBtn");
                run.Do(Main + "7mailBtn");
                const string Rows = "UIResource/MobOfflineMsgUI/Anchor/Panel/Grid/";
                // Row 0 carries the new tag until read. Its okBtn sends C2S_ReadActionNoticeInfo
                // with TextInt 0, matching the row, and afterwards the label loses the tag.
                string screen = run.Until(Rows + "0/Info  label \"[系统][15f158]<新>[-]贸易完成");
                Assert.Contains(Rows + "1/Info  label \"[系统][ffd130]Tiger[-]拦截了你", screen);
                run.Do("click " + Rows + "0/Btns/okBtn");
                Assert.Equal(0, GameRun.TextInt(run.Request("C2S_ReadActionNoticeInfo"), 0));
                run.Until(Rows + "0/Info  label \"[系统]贸易完成");
                // Reading a row raises a message box that must be dismissed before the next row is
                // used.
                run.Until("UIResource/MobMessageBoxUI/Anchor/Panel/Downs/Ok/okBtn");
                run.Do(GameRun.OkButton);
                run.Do("click " + Rows + "1/Btns/cancelBtn");
                // cancelBtn on row 1 deletes it with C2S_DeleteActionNoticeInfo carrying 1, the
                // row clicked.
                Assert.Equal(1, GameRun.TextInt(run.Request("C2S_DeleteActionNoticeInfo"), 0));
                run.Do("wait 0.5");
                // Each "show" takes a fresh screen dump, so both checks see the state after the
                // deletion.
                Assert.DoesNotContain(Rows + "1", run.Do("show"));
                Assert.DoesNotContain("NoticeMail/noticemailBtn", run.Do("show"));
                run.Do("click UIResource/MobOfflineMsgUI/Anchor/Panel/closeBtn");
                run.Do("wait 0.5");

                run.Do(Main + "AnnounBtn");
                run.Until(Content);
                // With the second u8 at 4, the text lands in the MobMessageHorseLampUI marquee.
                run.Push("send S2C_Chat i32 0 i32 0 i32 0 u8 0 u8 4 str64 \"\" s16 \"服务器将于今晚维护\"");
                run.Until("MobMessageHorseLampUI/Anchor/Panel/Label  label \"服务器将于今晚维护\"");
            }
        }

        [Fact]
        public void SettingsToggleSavedSwitchesSendFeedbackAndReconnect()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                run.Do(Main + "2settingsBtn");
                const string Btns = "UIResource/MobSettingsUI/Anchor/Panel/Btns/";
                run.Until(Btns + "changeAccount");
                // The hook is absent before the click, so the sound toggle starts off for this
                // role.
                Assert.DoesNotContain("soundselboard/hook  sprite", run.Do("show"));
                run.Do("click " + Btns + "soundselboard");
                run.Do("click " + Btns + "screenselboard");
                string screen = run.Do("show");
                Assert.Contains("soundselboard/hook  sprite", screen);
                Assert.Contains("screenselboard/hook  sprite", screen);

                // The feedback window opens from a server notice whose button names it.
                run.Push("send S2C_Chat i32 0 i32 0 i32 0 u8 0 u8 7 str64 \"\" s16 \"欢迎提出意见|反馈|||MobFeedbackBugUI\"");
                // The notice text is split on |. Its second field becomes the button label checked
                // here, and its last field names the window that the button opens.
                run.Until("MobNoticeUI/Anchor/Panel/btnicon/Label  label \"反馈\"");
                run.Do("click UIResource/MobNoticeUI/Anchor/Panel/btnicon");
                run.Until("UIResource/MobFeedbackBugUI/Anchor/Panel/enterBtn");
                // enterBtn is clicked once before any text is typed. The Assert.Single below
                // proves that empty click sent nothing.
                run.Do("click UIResource/MobFeedbackBugUI/Anchor/Panel/enterBtn");
                run.Do("type UIResource/MobFeedbackBugUI/Anchor/Panel/textbg 任务无法完成");
                run.Do("click UIResource/MobFeedbackBugUI/Anchor/Panel/enterBtn");
                byte[] chat = run.Request("C2S_Chat").Data;
                // Byte 1 is the channel, 5 for this feedback window. The text runs from offset 4
                // to the end, after a two-byte field at offset 2.
                Assert.Equal(5, chat[1]);
                Assert.Equal("任务无法完成", System.Text.Encoding.UTF8.GetString(chat, 4, chat.Length - 4));
                Assert.Single(run.Server.Requests, r => r.Key == "C2S_Chat");

                // changeAccount brings up the reconnecting overlay and logs in again, so a second
                // C2S_Login must arrive.
                run.Do("click " + Btns + "changeAccount");
                run.Until("UIResource/MobReConnecting");
                run.Request("C2S_Login", 2);
            }
        }

        /// <summary>
        /// The first run uses the default account type, where recharge shows only the VIP boards
        /// and the not-open message. The second passes AT_AppStore, where the same buttons open
        /// Mob0APPRecharge. Neither run may request an order serial.
        /// </summary>
        [Fact]
        public void RechargeShowsTheVipBoardsAndTheUnpaidStoresRefusal()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                run.Do(Main + "chongzhi");
                // VIP12 is the last board checked, so waiting for it means the whole grid is
                // filled.
                string screen = run.Until("Vips/Grid/12/infoLabel  label \"[FFFF00]VIP12礼包[-]\\n1200钻石\"");
                Assert.Contains("MobActionUI/Anchor/Panel/VipNow  label \"您当前的级别是VIP0\"", screen);
                Assert.Contains("Grid/1/Rules/ruledesc  label \"[FFFF00]VIP1特权[-]\\nVIP1：每日购买体力次数3", screen);
                run.Do("click UIResource/MobActionUI/Anchor/Panel/chongzhi");
                run.Until("您好，充值功能暂时未开放。您可以查看VIP等级特权。");
                // Without a store, no IAP product row (0iap) is built.
                Assert.DoesNotContain("Grid/0iap", run.Do("show"));

                // A game notice naming MobTempVip opens that window at once.
                run.Push("send S2C_Chat i32 0 i32 0 i32 0 u8 0 u8 7 str64 \"\" s16 \"临时VIP|查看|||MobTempVip\"");
                run.Until("UIResource/MobTempVip/Anchor/Panel/okBtn");
                Assert.DoesNotContain(run.Server.Requests, r => r.Key == "C2S_IAPGetOrderSerial");
                // This build has no first-recharge button, unlike the App Store run below.
                Assert.DoesNotContain("5firstrecharge", run.Do("show"));
            }
            // The App Store build: a VIP0 account's first-recharge button and the VIP window open its own store.
            using (GameRun run = new GameRun(GameRun.ExistingRole(), "AT_AppStore"))
            {
                run.ToMainScreen();
                run.Do("click UIResource/MobMainUI/TopRight/Panel/RightUp/5firstrecharge");
                run.Do("click UIResource/Mob0FirstRecharge/Anchor/Panel/enterBtn");
                const string Store = "UIResource/Mob0APPRecharge/Anchor/Panel/";
                run.Do("click " + Store + "buyBtn0");
                run.Do("click " + Store + "closeBtn");
                run.Do("wait 0.5");
                string shown = run.Do("show");
                // After buyBtn0 and closeBtn, neither a message box nor any Mob0 window remains.
                Assert.DoesNotContain("MobMessageBoxUI/Anchor", shown);
                Assert.DoesNotContain("Mob0", shown);
                run.Do(Main + "chongzhi");
                run.Do("click UIResource/MobActionUI/Anchor/Panel/chongzhi");
                run.Until(Store + "buyBtn0");
                Assert.DoesNotContain(run.Server.Requests, r => r.Key == "C2S_IAPGetOrderSerial");
            }
        }

        /// <summary>
        /// The store is reached by reflection: GameClient.Instance, then its ntModule field, then
        /// EnableTestPayments. This happens at the login screen, before ToMainScreen, so the
        /// recharge screen lists the test product.
        /// </summary>
        [Fact]
        public void RechargeWithATestStoreBuysTheProductAndSendsItsReceipt()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.Until("LoginUI/Anchor/Panel/NewGame/NewGameBtn");
                object client = run.Game.GetType("ObneTra.GameClient").GetProperty("Instance").GetValue(null);
                object store = client.GetType().GetField("ntModule").GetValue(client);
                store.GetType().GetMethod("EnableTestPayments").Invoke(store, null);
                run.ToMainScreen();
                run.Do(Main + "chongzhi");
                run.Until("UIResource/MobActionUI/Anchor/Panel/chongzhi");
                run.Do("click UIResource/MobActionUI/Anchor/Panel/chongzhi");
                const string Row = "UIResource/MobIapUI/Anchor/Panel/List/Grid/0iap/";
                run.Until(Row + "realmoneylabel  label \"6\"");
                run.Do("click " + Row + "Btns/buyBtn");
                // The confirm text carries the price 6 from the row and the product id.
                run.Until("您确定花费6购买“diamond60”吗？");
                run.Do(GameRun.OkButton);
                byte[] order = run.Request("C2S_IAPGetOrderSerial").Data;
                // The order request holds the ASCII product id from offset 6 to its end.
                Assert.Equal("diamond60", System.Text.Encoding.ASCII.GetString(order, 6, order.Length - 6));
                byte[] purchase = run.Request("C2S_IAPPurchaseProduct").Data;
                // The purchase request ends with the colon-joined order serial, product id and
                // order serial again.
                Assert.EndsWith("ORD001TEST:diamond60:ORD001", System.Text.Encoding.ASCII.GetString(purchase));
                run.Until("充值成功！");
                // Gold must read 160 once the purchase reply is handled.
                run.Until("TopLeft/Panel/Gold  label \"160\"");
            }
        }
    }
}
