/*
 * Drives the city jobs end to end: each test starts a fresh GameRun on the example reply script
 * with the role already created, logs in to the main screen, then clicks, types and pushes server
 * messages. It checks two things: what the screen lists, polled with Until, and the bytes of the
 * requests the client sent, waited for with Request and read at fixed offsets after the opcode
 * byte. Most tests rely on the example script's answers. The last test puts its own reply blocks
 * first, so they answer before the example's and produce the refusals and limits it checks.
 */
using System;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Jobs 4-8 from the main screen: the city, the world map, the NPC menu, quests and the
    /// nine-ring tasks; and the checks these jobs' code makes.
    /// </summary>
    public class CityTests
    {
        /// <summary>
        /// Path prefixes of the windows the tests touch; "show" lists each object by full path, so
        /// these are joined with a child path for clicks and for text matches.
        /// </summary>
        const string Main = "UIResource/MobMainUI/";
        const string Menu = "UIResource/MobNpcMenuUI/Anchor/Panel/";
        const string Npc = "RoleRoot/E_DialogNpc1001";
        const string Tasks = "UIResource/MobTaskUI/Anchor/Panel/";
        const string Nine = "UIResource/MobNineTaskUI/Anchor/Panel/";
        /// <summary>
        /// The server push that every quest test sends before expecting the tracker to show a task;
        /// after it the top-left level label reads 2.
        /// </summary>
        const string LevelUp = "send S2C_NotifyModified i16 9 i32 1 i32 2";


        [Fact]
        public void MainScreenFollowsTheNotifiesAndItsMenuAndHeadOpen()
        {
            // A fresh run per test: each GameRun loads its own game and engine, so every test
            // starts from the first scene.
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                // ToMainScreen returns the screen at the moment the name label appeared; at that
                // point the Role entry's Sel object still lists a sprite.
                Assert.Contains("Menu/Role/Sel  sprite", run.ToMainScreen());
                run.Do("click " + Main + "Left/Panel/Menu/Role");
                // After the click the Sel line ends right after its path, so it is listed with no
                // sprite.
                Assert.Contains("Menu/Role/Sel\n", run.Do("show"));

                // Each label takes the second i32 of its push rather than the first. Silver reads
                // 1500, not 500; gold reads 80, not -20; the action value reads 90 of 200, not
                // -10.
                run.Push("send S2C_NotifyModified i16 1 i32 500 i32 1500");
                run.Push("send S2C_NotifyModified i16 2 i32 -20 i32 80");
                run.Push("send S2C_NotifyModified i16 4 i32 -10 i32 90");
                run.Push(LevelUp);
                // Waiting on the last of the four pushes means the three earlier labels are
                // checked on the same screen, after all four messages were handled.
                string screen = run.Until("TopLeft/Panel/Level  label \"2\"");
                Assert.Contains("TopLeft/Panel/Silver  label \"1500\"", screen);
                Assert.Contains("TopLeft/Panel/Gold  label \"80\"", screen);
                Assert.Contains("TopLeft/Panel/Act  label \"90/200\"", screen);

                // A window whose download fails does not stop the next one from opening.
                run.Push("send S2C_Chat i32 0 i32 0 i32 0 u8 0 u8 7 str64 \"\" s16 \"x|前往|||NoSuchUI\"");
                // The chat push carries a button that names the window NoSuchUI; the test waits
                // for that button's label before clicking it.
                run.Until("MobNoticeUI/Anchor/Panel/btnicon/Label  label \"前往\"");
                run.Do("click UIResource/MobNoticeUI/Anchor/Panel/btnicon");
                // The head image must still open the role window after the failed one.
                run.Do("click " + Main + "TopLeft/Panel/HeadImg");
                run.Until("UIResource/MobRoleUI/");
            }
        }

        [Fact]
        public void WorldMapTravelsToTheChosenCityAndTheTrackerLinkWalksBack()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                // Waits for map 1's NPC to load, so its later absence proves the map change.
                run.Until(Npc);
                run.Do("click UIResource/MobMainUI/Left/Panel/Menu/lvl2_Team/0worldmap");
                string screen = run.Until("map_world/btn_2/Name  label \"长安城\"");
                Assert.Contains("map_world/btn_1/Name  label \"新手村\"", screen);
                // Opening the world map sends a map-list request whose i32 right after the opcode
                // is 1.
                Assert.Equal(1, GameRun.Int(run.Request("C2S_GetMapList"), 1));

                run.Do("click UIResource/MobWorldMap/Anchor/Panel/map_world/btn_2");
                // Clicking the second city button sends the enter-map request with 2, the number
                // of that button.
                Assert.Equal(2, GameRun.Int(run.Request("C2S_EnterMap"), 1));
                // The city of map 2 has no NPC: map 1's is gone once it is loaded.
                run.Do("wait 3");
                screen = run.Until(GameRun.MainName);
                Assert.DoesNotContain("MobWorldMap", screen);
                Assert.DoesNotContain(Npc, screen);

                // The tracker's link to the NPC of map 1: the world map walks back there, then the hero to the NPC.
                run.Push(LevelUp);
                run.Until("TaskLabel  label \"回复王老汉\"");
                run.Do("click " + Main + "TopRight/Panel/TaskTrace/TaskBtn/Task");
                // The tracker link to map 1's NPC makes the client send a second enter-map
                // request, this time with 1. Asking for count 2 skips the first request, which
                // carried 2.
                Assert.Equal(1, GameRun.Int(run.Request("C2S_EnterMap", 2), 1));
                // Only after that does the hero reach the NPC: the menu request carries 1001, the
                // number in the NPC object's name.
                Assert.Equal(1001, GameRun.Int(run.Request("C2S_GetMenu"), 1));
                run.Until(Menu + "Talk");
            }
        }

        [Fact]
        public void NpcClickOpensItsMenuAndAnItemTurnsThePage()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                // Waits for the NPC's sprite so that the click hits a drawn object.
                run.Until(Npc + "/sprite");
                run.Do("click " + Npc);
                string screen = run.Until(Menu + "task2  label \"[e6bc00]装备商店[-]\"");
                Assert.Contains("Talk  label \"[814c02]王老汉[-]\\nHero，村外的妖怪越来越多了。\"", screen);
                Assert.Contains(Menu + "task1  label \"[e6bc00]打听消息[-]\"", screen);
                // The menu request carries 1001, the NPC in the clicked object's name.
                Assert.Equal(1001, GameRun.Int(run.Request("C2S_GetMenu"), 1));

                run.Do("click " + Menu + "task1");
                // The click-menu request's i16 after the opcode is the item's place in the list:
                // task1 sends 0 here, and task2 sends 1 further down.
                Assert.Equal(0, BitConverter.ToInt16(run.Request("C2S_ClickMenu").Data, 1));
                screen = run.Until("\\n村外的狼妖已经被赶走了。\"");
                Assert.Contains(Menu + "task1  label \"[e6bc00]告辞[-]\"", screen);
                // The answer replaces the whole menu: only one item is left, so task2 is gone.
                Assert.DoesNotContain(Menu + "task2", screen);

                // A task mark over the NPC takes the touch too; the second item opens the shop.
                run.Push("send S2C_NotifyTaskCanAccept i32 201 i32 1001 str64 \"除狼妖\" u8 2");
                // The mark's name holds the NPC 1001 and the task 201 from the push, so the test
                // can find it by name.
                run.Until("NpcMarkRoot/NpcMark_0_1001_201");
                run.Do("click " + Menu + "closeBtn");
                run.Do("click NpcMarkRoot/NpcMark_0_1001_201");
                run.Until(Menu + "task2");
                run.Do("click " + Menu + "task2");
                // The second click-menu request, so count 2; task2 gives index 1.
                Assert.Equal(1, BitConverter.ToInt16(run.Request("C2S_ClickMenu", 2).Data, 1));
                run.Until("UIResource/MobShopUI/");
            }
        }
    

        [Fact]
        public void QuestsFillTheTrackerAndTheLogAndFollowTheNotifies()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                run.Until(Npc + "/sprite");
                run.Push(LevelUp);
                // Two task-list requests are sent, the first with byte 1 set to 0 and the second
                // with 1; the reply script in the last test tells the two apart by that byte.
                Assert.Equal(0, run.Request("C2S_GetTaskList").Data[1]);
                Assert.Equal(1, run.Request("C2S_GetTaskList", 2).Data[1]);
                run.Until("TaskTrace/TaskLabel  label \"回复王老汉\"");

                run.Do("click " + Main + "TopRight/Panel/RightUp/Group_Right_Up/taskuiBtn");
                // Log rows are named after the tab, then the task: 0-101 is task 101 on the first
                // tab, and 2-201 below is task 201 on the acceptable tab.
                string screen = run.Until("0-101/taskdesc  label \"任务描述：把消息带给王老汉。\"");
                Assert.Contains("0-101/taskname  label \"[ffdd8b][主]初入江湖\"", screen);
                Assert.Contains("0-101/taskaward  label \"[e5f3f2]任务奖励：经验 [ffd130]50[-]  金币 [ffd130]100[-]  \"", screen);
                // Showing a row asks for that task's extra info, with the task number 101 right
                // after the opcode.
                Assert.Equal(101, GameRun.Int(run.Request("C2S_GetTaskExtraInfo"), 1));

                // The acceptable task becomes the tracked one, and its link walks to the NPC.
                run.Do("click " + Tasks + "Tabs/canacctaskBtn");
                run.Until("2-201/taskname  label \"[ffdd8b][支]除狼妖\"");
                run.Do("click " + Tasks + "List/Grid/2-201/Go/autoBtn");
                run.Until("TaskLabel  label \"除狼妖\\n去找王老汉\"");
                // The go button walks to NPC 1001 and opens its menu, as the tracker link does.
                Assert.Equal(1001, GameRun.Int(run.Request("C2S_GetMenu"), 1));
                run.Until(Menu + "Talk");

                run.Push("send S2C_NotifyTaskAccepted i32 201 str64 \"除狼妖\" u8 2 i32 1001");
                // The accepted, completed and over pushes are sent one at a time, and each waits
                // for its screen effect: the success message, the yellow sign sprite, then the
                // finished text.
                run.Until("领取任务成功！");
                run.Push("send S2C_NotifyTaskCompleted i32 101");
                run.Until("Marks/Sign  sprite yellowwenhao");
                run.Push("send S2C_NotifyTaskOver i32 101");
                run.Until("Font/Text  label \"任务完成\"");

            }
        }

        [Fact]
        public void TheTrackerFollowsTheLowestMainTaskAndLeavesACancelledOne()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                run.Until(Npc + "/sprite");
                run.Push(LevelUp);
                // Task 101 is tracked first; its label must still be on screen after task 102 is
                // accepted.
                run.Until("TaskTrace/TaskLabel  label \"回复王老汉\"");
                run.Push("send S2C_TaskNotify i32 102 u8 0 s16 \"{Npc:1001}寻找铁匠\"");
                run.Push("send S2C_NotifyTaskAccepted i32 102 str64 \"寻找铁匠\" u8 1 i32 1001");
                run.Push("send S2C_NotifyModified i16 1 i32 500 i32 1500");
                // The silver push is a marker: once its label shows, the two task pushes before it
                // have been handled, and the tracker still reads the first task.
                Assert.Contains("TaskLabel  label \"回复王老汉\"", run.Until("Silver  label \"1500\""));

                // Cancelling task 101 shows the give-up message, and the tracker moves on to task
                // 102.
                run.Push("send S2C_NotifyTaskCancel i32 101");
                run.Until("【初入江湖】任务放弃成功！");
                run.Until("TaskLabel  label \"寻找铁匠\"");

                // A shop link needs no value: going to the task from the log opens the shop.
                run.Push("send S2C_TaskNotify i32 102 u8 0 s16 \"{OpenShop:}寻找铁匠\"");
                run.Do("click " + Main + "TopRight/Panel/RightUp/Group_Right_Up/taskuiBtn");
                run.Do("click " + Tasks + "List/Grid/0-102/Go/autoBtn");
                run.Request("C2S_OpenShop");
            }
        }

        [Fact]
        public void NineRingTasksAcceptRaiseGiveUpCommitAndRefresh()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                run.Do("click " + Main + "Left/Panel/Menu/lvl2_Team/5task");
                // Waits for a second grid row so that the whole list has been drawn before its
                // first row's text is checked.
                string screen = run.Until("Grid/1/tasktxt");
                Assert.Contains("Grid/0/tasktxt  label \"[FFFFFF]除狼妖: [-]打败3只狼妖[ff0000]    (0/3)[-]\\n任务奖励：经验[ffff00]100[-]金币[ffff00]50[-]    声望[ffff00]X5[-]\\n任务星级：[FFFFFF]★\"", screen);
                Assert.Contains("CurRing  label \"当前可接：第[ffff00]1[-]环第[ffff00]1[-]项任务\"", screen);
                Assert.Contains("Limit  label \"今日可接取：[ffff00]5[-]个任务", screen);

                run.Do("click " + Nine + "Grid/0/acquirebtn");
                // Accepting leaves the row's button reading give up and lowers the accepts left
                // for today from 5 to 4.
                run.Request("C2S_NineAccept");
                screen = run.Until("CurRing  label \"正在进行");
                Assert.Contains("Grid/0/acquiretxt  label \"放弃\"", screen);
                Assert.Contains("Limit  label \"今日可接取：[ffff00]4[-]个任务", screen);
                run.Do("click " + Nine + "Grid/0/towardbtn");
                // The go button walks to NPC 1001 and opens its menu, which is then closed so the
                // nine-ring window is back in front.
                Assert.Equal(1001, GameRun.Int(run.Request("C2S_GetMenu"), 1));
                run.Until(Menu + "Talk");
                run.Do("click " + Menu + "closeBtn");

                // Raising the star level asks for a diamond price first; only OK sends the upgrade
                // request, and the row then shows two stars.
                run.Do("click " + Nine + "Region/promptbtn");
                run.Until("提升星级花费[f08519]20钻石[-]");
                run.Do(GameRun.OkButton);
                run.Request("C2S_NineUpgrade");
                run.Until("任务星级：[15f158]★★\"");

                // With the task accepted, the same button gives it up; this needs a confirmation
                // before the cancel request, and afterwards the button reads accept again.
                run.Do("click " + Nine + "Grid/0/acquirebtn");
                run.Until("确定放弃任务");
                run.Do(GameRun.OkButton);
                run.Request("C2S_NineCancel");
                run.Until("Grid/0/acquiretxt  label \"接受\"");

                run.Do("click " + Nine + "Grid/0/acquirebtn");
                // The second accept request, so count 2; the first came from the earlier accept.
                run.Request("C2S_NineAccept", 2);
                run.Until("Grid/0/acquiretxt  label \"放弃\"");
                // A text-protocol progress push; after it the row's button reads complete, and
                // clicking it commits the task.
                run.Push("text S2C_NineTaskProgress int 3 int 9001 int 1");
                run.Until("Grid/0/acquiretxt  label \"完成\"");
                run.Do("click " + Nine + "Grid/0/acquirebtn");
                run.Request("C2S_NineCommit");
                screen = run.Until("您已完成：[ffff00]1[-]/81项任务");
                // After the commit the done count reads 1, and the list has no second row left.
                Assert.DoesNotContain("Grid/1/", screen);

                run.Do("click " + Nine + "Region/refreshbtn");
                run.Until("本次刷新花费[f08519]10钻石[-]");
                run.Do(GameRun.OkButton);
                // Refreshing costs diamonds after a confirmation; the row then shows a different
                // task.
                run.Request("C2S_NineGoldRefresh");
                run.Until("Grid/0/tasktxt  label \"[16d8e1]巡山");
            }
        }

        [Fact]
        public void RefusalsAndLimitsOfTheCityJobs()
        {
            // The reply blocks that come before the example script. Travel to map 2 gets the reply
            // this test expects as a refusal. The two task-list requests, told apart by their
            // first byte, get an empty list and then a list whose one main task needs level 5.
            // Opening the nine-ring window gets refresh info after which no accepts are left
            // today.
            string before =
                "on C2S_EnterMap i32 2\n  send S2C_EnterMap u8 0 i32 2\n" +
                "on C2S_GetTaskList u8 0\n  send S2C_GetTaskList u8 0 i16 0\n" +
                "on C2S_GetTaskList u8 1\n  send S2C_GetTaskList u8 1 i16 1 i32 102 i16 1 str64 \"拜师学艺\" i16 5 i32 1001\n" +
                "on text C2S_NineOpen\n  text S2C_NineTaskRefreshInfo int 10 int 1 int 3600 int 9 int 0 int 1000 int 10000 " +
                "string 送信 int 9002 string 把信送给王老汉 int 1 int 2 int 60 int 30 int 20 string {Npc:1001}\n";
            using (GameRun run = new GameRun(GameRun.ExistingRole(before)))
            {
                run.ToMainScreen();
                run.Until(Npc + "/sprite");
                // The current map only closes the world map; a refused travel leaves it open.
                run.Do("click " + Main + "Left/Panel/Menu/lvl2_Team/0worldmap");
                run.Until("map_world/btn_1");
                run.Do("click UIResource/MobWorldMap/Anchor/Panel/map_world/btn_1");
                // Clicking the map the hero is already on closes the world map right away, and no
                // enter-map request is sent for it.
                Assert.DoesNotContain("MobWorldMap", run.Do("show"));
                run.Do("click " + Main + "Left/Panel/Menu/lvl2_Team/0worldmap");
                run.Until("map_world/btn_2");
                run.Do("click UIResource/MobWorldMap/Anchor/Panel/map_world/btn_2");
                Assert.Equal(2, GameRun.Int(run.Request("C2S_EnterMap"), 1));
                run.Do("wait 1");
                // Exactly one enter-map request was sent, the one for map 2; the click on map 1
                // sent none.
                Assert.Single(run.Server.Requests, r => r.Key == "C2S_EnterMap");
                string screen = run.Until("map_world/btn_2");
                // The refused travel leaves the world map open, and map 1's NPC is still loaded.
                Assert.Contains(Npc, screen);
                run.Do("click UIResource/MobWorldMap/Anchor/Panel/exit");

                // A main task above the player's level: the tracker says so and Task opens the limit window.
                run.Push(LevelUp);
                // The tracker adds the required level from the task list to the task name.
                run.Until("TaskLabel  label \"拜师学艺\\n[cd1926]需要5级[-]\"");
                run.Do("click " + Main + "TopRight/Panel/TaskTrace/TaskBtn/Task");
                run.Until("Tip  label \"当前等级不足，无法接取任务。你可以试试：\"");

                // No accepts left today: no accept or refresh button.
                run.Do("click " + Main + "Left/Panel/Menu/lvl2_Team/5task");
                screen = run.Until("CurRing  label \"今天的日常任务已经做完了\"");
                // With no accepts left, both the accept button and the refresh button are missing
                // from the screen.
                Assert.DoesNotContain("acquirebtn", screen);
                Assert.DoesNotContain("refreshbtn", screen);
            }
        }
    }
}
