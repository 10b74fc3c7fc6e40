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
        const string Menu = "UIResource/MobNpcMenuUI/Anchor/Panel/";
        const string Npc = "RoleRoot/E_DialogNpc1001";

        static int Int(ReceivedRequest request, int offset)
        {
            return BitConverter.ToInt32(request.Data, offset);
        }

        [Fact]
        public void WorldMapShowsTheOpenAreasAndTravelLoadsTheChosenCity()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                run.Until(Npc);
                run.Do("click UIResource/MobMainUI/Left/Panel/Menu/lvl2_Team/0worldmap");
                string screen = run.Until("map_world/btn_2/Name  label \"长安城\"");
                Assert.Contains("map_world/btn_1/Name  label \"新手村\"", screen);
                Assert.Equal(1, Int(run.Request("C2S_GetMapList"), 1));

                run.Do("click UIResource/MobWorldMap/Anchor/Panel/map_world/btn_2");
                Assert.Equal(2, Int(run.Request("C2S_EnterMap"), 1));
                // The city of map 2 has no NPC: map 1's is gone once it is loaded.
                run.Do("wait 3");
                screen = run.Until(GameRun.MainName);
                Assert.DoesNotContain("MobWorldMap", screen);
                Assert.DoesNotContain(Npc, screen);
            }
        }

        [Fact]
        public void NpcClickOpensItsMenuAndAnItemTurnsThePage()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.ToMainScreen();
                run.Until(Npc + "/sprite");
                run.Do("click " + Npc);
                string screen = run.Until(Menu + "task2  label \"[e6bc00]装备商店[-]\"");
                Assert.Contains("Talk  label \"[814c02]王老汉[-]\\nHero，村外的妖怪越来越多了。\"", screen);
                Assert.Contains(Menu + "task1  label \"[e6bc00]打听消息[-]\"", screen);
                Assert.Equal(1001, Int(run.Request("C2S_GetMenu"), 1));

                run.Do("click " + Menu + "task1");
                Assert.Equal(0, BitConverter.ToInt16(run.Request("C2S_ClickMenu").Data, 1));
                screen = run.Until("\\n村外的狼妖已经被赶走了。\"");
                Assert.Contains(Menu + "task1  label \"[e6bc00]告辞[-]\"", screen);
                Assert.DoesNotContain(Menu + "task2", screen);
            }
        }
    }
}
