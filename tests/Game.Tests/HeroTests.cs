/*
 * Exercises the role menu's hero screens against the scripted server: formation, tavern
 * recruitment, attribute training, skills and meditation. Each test clicks into a window, waits
 * for labels built from server data and decodes the captured requests with BitConverter from
 * offset 1, after the first byte. RefusalsShowTheirMessages puts failing on/send rules in front of
 * ExistingRole. That test relies on each rule answering one request, with later requests answered
 * by the default script; the three recruit failures and the formation retry show this.
 */
using System;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Jobs 17-21 from the main screen: formation, recruit, hero training, skills and tech,
    /// meditation; and their refusals.
    /// </summary>
    public class HeroTests
    {
        /// <summary>
        /// Click prefix for the role submenu; window roots follow, joined with child paths in
        /// clicks and label checks.
        /// </summary>
        const string Menu = "click UIResource/MobMainUI/Left/Panel/Menu/lvl2_Role/";
        const string Train = "UIResource/MobPeiYangUI/Anchor/Panel/";
        const string Sit = "UIResource/MobXiuXingUI/Anchor/Panel/";
        const string Form = "UIResource/MobFormationUI/Anchor/Panel/";
        const string Employ = "UIResource/MobEmployUI/Anchor/Panel/";
        const string Keji = "UIResource/MobKejiUI/Anchor/Panel/";
        const string Role = "UIResource/MobRoleUI/Anchor/Panel/";

        [Fact]
        public void FormationShowsTheSlotsAndMovesAndSwitches()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                run.Do(Menu + "6buzhen");
                run.Request("C2S_GetFormationInfo", 2);
                // The current formation's initiative is 100 and the Until returns the whole screen
                // for the checks below; after switching to for1 it reads 80.
                string screen = run.Until(Form + "ForFirstNum  label \"[e5f3f2]先手值 [-][ffd130]100[-]\"");
                Assert.Contains(Form + "ForName  label \"[ffd130]锋矢阵 [-][e5f3f2]普通攻击增加[ffd130]2.5％[-]\\n\"", screen);
                // The hero starts in pos4 and pos0 is locked.
                Assert.Contains(Form + "Slots/pos4/hero/pic  sprite 1_0", screen);
                Assert.Contains(Form + "Slots/pos0/hero/bg  sprite lock", screen);
                Assert.Contains(Form + "Formations/for1/name  label \"鹤翼阵\"", screen);
                // Dragging pos4's hero onto pos3 sends three i32s (1, 1 and the target slot 3) and
                // then a second GetFormationInfo refresh.
                run.Do("drag " + Form + "Slots/pos4/hero " + Form + "Slots/pos3/hero");
                byte[] place = run.Request("C2S_PlaceRoleInFormation").Data;
                Assert.Equal(new[] { 1, 1, 3 }, new[] { BitConverter.ToInt32(place, 1), BitConverter.ToInt32(place, 5), BitConverter.ToInt32(place, 9) });
                run.Request("C2S_GetFormationInfo", 3);
                run.Until(Form + "Slots/pos3/hero/pic  sprite 1_0");
                run.Do("click " + Form + "Formations/for1/formatbg");
                // Choosing the for1 entry sends formation id 2 at offset 1.
                Assert.Equal(2, BitConverter.ToInt32(run.Request("C2S_SetCurFormation").Data, 1));
                screen = run.Until("使用【鹤翼阵】成功！");
                Assert.Contains(Form + "ForFirstNum  label \"[e5f3f2]先手值 [-][ffd130]80[-]\"", screen);
                // Under the new formation the same hero picture is drawn in pos1.
                Assert.Contains(Form + "Slots/pos1/hero/pic  sprite 1_0", screen);
            }
        }

        [Fact]
        public void RecruitListsTheHeroesAddsTheSelectedOneAndDismissRemovesIt()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                run.Do(Menu + "5zhaomu");
                run.Request("C2S_GetTavernInfo");
                string screen = run.Until(Employ + "Roles/MoveObj/1/Name  label \"[ffd130]弓手\"");
                Assert.Contains(Employ + "shengwang  label \"[e5f3f2]声望 [-][ffd130]50\"", screen);
                Assert.Contains(Employ + "NeedMoney  label \"金币:[ffd130]500\"", screen);
                run.Do("click " + Employ + "Roles/MoveObj/1/sBg");
                // Selecting the archer row shows its credit cost in red with the shortfall: 100
                // needed and 50 held, so 50 more.
                Assert.Contains(Employ + "NeedCredit  label \"声望:[DC143C]100[-](还需50声望)\"", run.Do("show"));
                run.Do("click " + Employ + "Roles/MoveObj/0/sBg");
                run.Do("click " + Employ + "Roles/MoveObj/0/Recruit/Ok_101");
                byte[] recruit = run.Request("C2S_RecruitRole").Data;
                // C2S_RecruitRole carries the hero id 101 and then 0.
                Assert.Equal(new[] { 101, 0 }, new[] { BitConverter.ToInt32(recruit, 1), BitConverter.ToInt32(recruit, 5) });
                run.Until("【刀客】加入了您的队伍！");
                run.Request("C2S_GetTavernInfo", 2);
                // The refreshed tavern list marks the recruited row with the has sprite.
                run.Until(Employ + "Roles/MoveObj/0/has  sprite");
                run.Do("click " + Employ + "exit");
                run.Do(Menu + "7Equipment");
                run.Until(Role + "rolePanel/Equips/space1/rolename  label \"[FFFFFF]刀客[-]\"");
                run.Do("click " + Role + "Btns/nextPage");
                run.Do("click " + Role + "rolePanel/Equips/space1/fire/fireBtn");
                run.Until("您确定要让[-][ffd130]刀客[-][e5f3f2]离队吗？");
                run.Do(GameRun.OkButton);
                // Confirming the dismissal sends the same hero id 101 that recruiting used.
                Assert.Equal(101, BitConverter.ToInt32(run.Request("C2S_DismissRole").Data, 1));
                run.Until("离队成功！");
                Assert.DoesNotContain(Role + "rolePanel/Equips/space1", run.Do("show"));
            }
        }

        [Fact]
        public void TrainingShowsTheRolledValuesAndKeepsThem()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                run.Do(Menu + "1Train");
                // The training info request carries -1 as its first i32.
                Assert.Equal(-1, BitConverter.ToInt32(run.Request("C2S_GetCTrainInfo").Data, 1));
                string screen = run.Until("Attr0/curnum  label \"[ffd130]15\"");
                Assert.Contains("btn1/costlabel  label \"[ff7f32]VIP1[-] [e5f3f2]10钻石\"", screen);
                run.Do("click " + Train + "DownBtns/btn0/btn");
                byte[] train = run.Request("C2S_CTrain").Data;
                Assert.Equal(1, BitConverter.ToInt32(train, 1));
                // After the i32 1 at offset 1, the range 5..7 covers bytes 5 and 6, which must be
                // 0 and 255.
                Assert.Equal(new byte[] { 0, 255 }, train[5..7]);
                // Rolled values appear as deltas beside the current ones. Keeping them gives Attr0
                // 15 + 4 = 19, shown as the strength line, and Attr1 13 - 2 = 11.
                screen = run.Until("Attr0/curnum  label \"[ffd130]15[-]  [15f158]+4\"");
                Assert.Contains("Attr1/curnum  label \"[ffd130]13[-]  [f3390d]-2\"", screen);
                run.Do("click " + Train + "DownBtns/OkBtns/btnok");
                run.Request("C2S_ApplyCTrainResult");
                screen = run.Until("0grid/left0label  label \"[e5f3f2]力量 [-][ffd130]19\"");
                Assert.Contains("Attr1/curnum  label \"[ffd130]11\"", screen);
            }
        }

        [Fact]
        public void SkillsUpgradeAndTheCooldownClearsWithGold()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                run.Do(Menu + "1keji");
                // The passive info request goes first with -1 as its i32, then the active skill
                // info.
                Assert.Equal(-1, BitConverter.ToInt32(run.Request("C2S_GetPassiveSkillInfo").Data, 1));
                run.Request("C2S_GetSkillInfo");
                string screen = run.Until(Keji + "Skills/Grid/1/desc  label \"[00ff00]生命上限 + 100点[-]\"");
                Assert.Contains(Keji + "Skills/Grid/0/name  label \"横扫\"", screen);
                Assert.Contains(Keji + "Desc1  label \"[ffdd8b]技能名称 横扫\\n技能等级 1[-]\"", screen);
                // btnlvlup upgrades the selected row. Row 0 is selected at first and sends
                // C2S_UpgradeSkill; after row 1 is clicked, it sends C2S_UpgradePassiveSkill with
                // id 2001, and the bonus goes from 100 to 200.
                run.Do("click " + Keji + "btnlvlup");
                run.Request("C2S_UpgradeSkill");
                run.Until(Keji + "Skills/Grid/0/lvl  label \"[ffd130]2级[-]\"");
                run.Do("click " + Keji + "Skills/Grid/1/bg");
                run.Do("click " + Keji + "btnlvlup");
                Assert.Equal(2001, BitConverter.ToInt32(run.Request("C2S_UpgradePassiveSkill").Data, 1));
                run.Until(Keji + "Skills/Grid/1/desc  label \"[00ff00]生命上限 + 200点[-]\"");
                // A 600-second cooldown is pushed directly, and the window shows it as 00:10:00.
                // The main-screen CD label is checked only up to its 00:0 prefix.
                run.Server.Push(ReplyScript.BuildMessage("send S2C_GetUpgradeSkillColddown i32 600 u8 0"));
                run.Until(Keji + "SkillCD  label \"[ff0000]00:10:00\"");
                run.Until("MobMainUI/TopRight/Panel/CD/SkillCD  label \"[ff0000]00:0");
                // During the cooldown btnlvlup asks to clear it for 5 diamonds. Accepting sends
                // gold request type 7. The Single check proves no second C2S_UpgradeSkill was
                // sent.
                run.Do("click " + Keji + "btnlvlup");
                run.Until("您确定要花费[ff7200]5钻石[-]清除升级冷却时间？");
                run.Do(GameRun.OkButton);
                Assert.Equal(7, BitConverter.ToInt16(run.Request("C2S_UseGoldMoney").Data, 1));
                run.Until("清理成功！");
                run.Until(Keji + "SkillCD  label \"升 级\"");
                Assert.Single(run.Server.Requests, r => r.Key == "C2S_UpgradeSkill");
            }
        }

        [Fact]
        public void RefusalsShowTheirMessages()
        {
            // Each rule answers with a failure code in the first u8. The three recruit rules give
            // codes 2, 4 and 3 in turn, which yield the party-full, credit-shortage and
            // gold-shortage messages in that order.
            string refusals = "on C2S_Practice\n  send S2C_Practice u8 2\n"
                + "on C2S_CTrain\n  send S2C_CTrain u8 4 i32 1 i32 0 i32 0 i32 0\n"
                + "on C2S_RecruitRole\n  send S2C_RecruitRole u8 2 i32 101\non C2S_RecruitRole\n  send S2C_RecruitRole u8 4 i32 101\non C2S_RecruitRole\n  send S2C_RecruitRole u8 3 i32 101\n"
                + "on C2S_SetCurFormation\n  send S2C_SetCurFormation u8 0 i32 2\n"
                + "on C2S_UpgradeSkill\n  send S2C_UpgradeSkill u8 2 i32 1001 i32 1001\n";
            using (GameRun run = new GameRun(GameRun.ExistingRole(refusals)))
            {
                run.ToMainScreen();
                run.Do("click UIResource/MobMainUI/TopRight/Panel/RightUp/Group_Right_Up/3sit");
                // Practice code 2 shows the in-dungeon message, and MobXiuXingUI never opens.
                run.Until("副本中不能打坐");
                Assert.DoesNotContain("MobXiuXingUI", run.Do("show"));

                run.Do(Menu + "1Train");
                run.Until(Train + "DownBtns/btn0/btn");
                run.Do("click " + Train + "DownBtns/btn0/btn");
                // CTrain code 4 gives the VIP message and no keep button; the second click is
                // answered by the default script.
                run.Until("VIP等级不足");
                Assert.DoesNotContain("OkBtns/btnok", run.Do("show"));
                run.Do("click " + Train + "DownBtns/btn0/btn");
                run.Request("C2S_CTrain", 2);
                run.Do("click " + Train + "close");

                run.Do(Menu + "5zhaomu");
                run.Until(Employ + "Roles/MoveObj/0/Recruit/Ok_101");
                run.Do("click " + Employ + "Roles/MoveObj/0/Recruit/Ok_101");
                run.Until("招募失败，携带伙伴数量已达上限！");
                run.Do("click " + Employ + "Roles/MoveObj/0/Recruit/Ok_101");
                run.Until("声望不足，招募失败！");
                run.Do("click " + Employ + "Roles/MoveObj/0/Recruit/Ok_101");
                run.Until("金币不足，首次充值100钻石即可马上升级到VIP1");
                run.Do(GameRun.OkButton);
                // The failed recruits never refresh the tavern, so only the request made on
                // opening exists.
                Assert.Single(run.Server.Requests, r => r.Key == "C2S_GetTavernInfo");
                run.Do("click " + Employ + "exit");

                run.Do(Menu + "6buzhen");
                string first = Form + "ForFirstNum  label \"[e5f3f2]先手值 [-][ffd130]100[-]\"";
                // SetCurFormation code 0 leaves the initiative at 100; the next click gets the
                // default reply and switches formation.
                run.Until(first);
                run.Do("click " + Form + "Formations/for1/formatbg");
                run.Request("C2S_SetCurFormation");
                run.Do("wait 0.5");
                Assert.Contains(first, run.Do("show"));
                run.Do("click " + Form + "Formations/for1/formatbg");
                Assert.Equal(2, BitConverter.ToInt32(run.Request("C2S_SetCurFormation", 2).Data, 1));
                run.Until("使用【鹤翼阵】成功！");
                run.Do("click " + Form + "closeBtn");

                run.Do(Menu + "1keji");
                run.Until(Keji + "Skills/Grid/0/name");
                run.Do("click " + Keji + "btnlvlup");
                // UpgradeSkill code 2 shows the merit shortage and leaves the skill at level 1.
                run.Until("功勋不足！");
                Assert.Contains(Keji + "Skills/Grid/0/lvl  label \"[ffd130]1级[-]\"", run.Do("show"));
            }
        }

        [Fact]
        public void MeditationOpensWithTheTimeLeftAndSpeedsUpWithGold()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                run.Do("click UIResource/MobMainUI/TopRight/Panel/RightUp/Group_Right_Up/3sit");
                run.Request("C2S_Practice");
                string screen = run.Until(Sit + "Exp  label \"[e5f3f2]获得经验:[-][ffd130]120\"");
                // Time may pass before the dump, so the pattern allows 01:00:00 or 00:59:5x. After
                // the speedup it allows 00:30:00 or 00:29:5x.
                Assert.Matches(@"打坐剩余时间:\[-\]\[00ff00\](01:00:00|00:59:5\d)", screen);
                run.Do("click " + Sit + "btnspeed");
                // The speedup sends gold request type 3. Experience then goes from 120 to 480 and
                // the time left halves.
                Assert.Equal(3, BitConverter.ToInt16(run.Request("C2S_UseGoldMoney").Data, 1));
                run.Until("购买成功！");
                screen = run.Until("获得经验:[-][ffd130]480");
                Assert.Matches(@"打坐剩余时间:\[-\]\[00ff00\](00:30:00|00:29:5\d)", screen);
                run.Do("click " + Sit + "btnspeed");
                // A second speedup is refused on the client; Single proves only one gold request
                // was sent.
                run.Until("没有剩余加速次数了！");
                Assert.Single(run.Server.Requests, r => r.Key == "C2S_UseGoldMoney");
                run.Do("click " + Sit + "close");
                Assert.DoesNotContain("MobXiuXingUI", run.Do("show"));
            }
        }
    }
}
