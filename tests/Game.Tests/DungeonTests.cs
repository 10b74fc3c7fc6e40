using System;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Jobs 9 and 22-24 from the main screen: the story dungeon board, entering a dungeon, its
    /// story and its enemy, the fight's start, the sweep and the hero dungeons; and their refusals.
    /// </summary>
    public class DungeonTests
    {
        const string Board = "UIResource/MobDungeonBoardUI/Anchor/";
        const string Story = "UIResource/MobScreenUI/Anchor/Panel/";

        /// <summary>The game notice that links to the board, and its button.</summary>
        static void OpenBoard(GameRun run)
        {
            run.Server.Push(ReplyScript.BuildMessage("send S2C_Chat i32 0 i32 0 i32 0 u8 0 u8 7 str64 \"\" s16 \"黑风洞开放了|前往|||MobDungeonBoardUI\""));
            run.Until("MobNoticeUI/Anchor/Panel/btnicon/Label  label \"前往\"");
            run.Do("click UIResource/MobNoticeUI/Anchor/Panel/btnicon");
            run.Until(Board + "Board/buttons/page1/Dungeon_1/name  label \"[ddc800]黑风洞[-]\"");
        }

        [Fact]
        public void EnteringADungeonPlaysItsStoryThenMeetsTheEnemyAndStartsTheFight()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                OpenBoard(run);
                Assert.Equal(1, BitConverter.ToInt32(run.Request("C2S_GetDungeonList").Data, 1));
                run.Do("click " + Board + "Board/buttons/page1/Dungeon_1/Icon_1_0");
                Assert.Equal(1, BitConverter.ToInt32(run.Request("C2S_EnterDungeon").Data, 1));

                // Job 9: the story's lines, one a tap; the last tap asks for the next action.
                run.Until(Story + "words  label \"这山洞里有山贼出没，小心！\"");
                run.Do("click " + Story + "btnnext");
                run.Until(Story + "words  label \"来者何人？\"");
                run.Do("click " + Story + "btnnext");
                run.Request("C2S_DoDungeonAction");

                // The enemy stands; its fight is automatic, so the hero walks up and asks for it.
                run.Until("RoleRoot/E_DungeonNpc1/E_DungeonNpc_name_1");
                run.Request("C2S_DoDungeonAction", 2);
                run.Until("MobChangeBan2/Panel/Ban1");
            }
        }
    }
}
