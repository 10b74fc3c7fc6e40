/*
 * Drives the client against a scripted fake server through GameRun, from boot and login to role
 * creation, the main screen, the city and reconnect. Each test builds a run from a reply script,
 * sometimes with extra rules in front that change one answer. It then types and clicks through UI
 * paths, waits with Until for text to appear on the screen dump, and checks the bytes of the
 * requests the client sent. Text reads the fixed-size, NUL-padded string fields out of those
 * request bytes. CreateRole fills the create-role window the same way for both tests that need it.
 */
using System;
using System.Text;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The start path as a user drives it: boot, login, create role, the main screen and the city,
    /// reconnect; and the refusals on that path.
    /// </summary>
    public class StartTests
    {
        const string MainName = GameRun.MainName;

        /// <summary>
        /// Decodes length bytes from offset as UTF-8 and strips trailing NUL padding, so a 128-byte
        /// field holding 1001:abc followed by zeros reads back as 1001:abc. Only trailing NULs go;
        /// anything after an inner NUL would stay.
        /// </summary>
        static string Text(byte[] data, int offset, int length)
        {
            return Encoding.UTF8.GetString(data, offset, length).TrimEnd('\0');
        }

        static void CreateRole(GameRun run)
        {
            // Waits for the enter button first, so the typing and clicks land on a window that is
            // already built.
            run.Until("UIResource/CreateRole/Anchor/Panel/enterBtn");
            run.Do("type UIResource/CreateRole/Anchor/Panel/textfield Hero");
            // The test that checks the create request expects this job3 male choice to arrive as
            // job byte 4 and gender byte 0.
            run.Do("click UIResource/CreateRole/Anchor/Panel/Roles/job3/male");
            run.Do("click UIResource/CreateRole/Anchor/Panel/enterBtn");
        }

        [Fact]
        public void BootDownloadsTheTablesAndShowsTheServerListAndNotice()
        {
            using (GameRun run = new GameRun(GameRun.ExampleScript))
            {
                // Until hands back the screen text once the fragment appears; the notice and the
                // server-state sprite are checked on that same snapshot.
                string screen = run.Until("Servers/Server_001/Label  label \"本地服务器\"");
                Assert.Contains("Notice  label \"欢迎来到游戏！\"", screen);
                Assert.Contains("ServerState  sprite new", screen);
            }
        }

        [Fact]
        public void LocalLoginSendsTheSessionAsTheIdentifyCode()
        {
            using (GameRun run = new GameRun(GameRun.ExampleScript))
            {
                run.LogIn("hero01", "secret1");
                ReceivedRequest login = run.Request("C2S_Login");
                // The session code travels in a 128-byte field starting at byte 3 of the socket
                // login; the passport and password go in the HTTP query to /client.php.
                Assert.Equal("1001:abc", Text(login.Data, 3, 128));
                Assert.Contains(run.Server.HttpRequests, r => r.Target.StartsWith("/client.php") && r.Target.Contains("passport=hero01&password=secret1"));
            }
        }

        [Fact]
        public void WrongPasswordShowsTheBoxAndSendsNoLogin()
        {
            // The rule in front answers /client.php with Status 2, which must show the
            // wrong-password box and stop before any socket login.
            using (GameRun run = new GameRun("http GET /client.php {\"Status\":2}\n" + GameRun.ExampleScript))
            {
                run.LogIn("hero01", "wrong");
                run.Until("密码错误");
                Assert.DoesNotContain(run.Server.Requests, r => r.Key == "C2S_Login");
                run.Do(GameRun.OkButton);
                // After the box is dismissed the button must still work; this second attempt
                // reaches the socket login, so the Status 2 rule is expected to answer only once.
                run.Do("click UIResource/LocalLoginUI/Anchor/Panel/Login/btnLogin");
                run.Request("C2S_Login");
            }
        }

        [Fact]
        public void RefusedLoginShowsTheBoxAndItsOkLogsInAgain()
        {
            // The first C2S_Login gets reply code 0; OK must send a second login, which the
            // example script answers so that role creation opens.
            using (GameRun run = new GameRun("on C2S_Login\n  send S2C_Login u8 0 u8 0\n" + GameRun.ExampleScript))
            {
                run.LogIn("hero01", "secret1");
                run.Until("登录失败，请重启游戏");
                run.Do(GameRun.OkButton);
                run.Request("C2S_Login", 2);
                run.Until("UIResource/CreateRole");
            }
        }

        [Fact]
        public void ClientTooOldShowsTheUpdateBox()
        {
            // Reply code 2 must show the version-too-old box and never open role creation.
            using (GameRun run = new GameRun("on C2S_Login\n  send S2C_Login u8 2 u8 0\n" + GameRun.ExampleScript))
            {
                run.LogIn("hero01", "secret1");
                string screen = run.Until("当前游戏版本号过低，请更新最新版本");
                Assert.DoesNotContain("UIResource/CreateRole", screen);
            }
        }

        [Fact]
        public void CreateRoleSendsNameJobAndGenderThenTheMainScreenShowsTheAccount()
        {
            using (GameRun run = new GameRun(GameRun.ExampleScript))
            {
                run.LogIn("hero01", "secret1");
                CreateRole(run);
                ReceivedRequest create = run.Request("C2S_Create");
                // Create request layout as checked here: name in bytes 1..64, job byte at 65,
                // gender byte at 66.
                Assert.Equal("Hero", Text(create.Data, 1, 64));
                Assert.Equal(4, create.Data[65]);
                Assert.Equal(0, create.Data[66]);
                string screen = run.Until(MainName);
                Assert.Contains("TopLeft/Panel/Level  label \"1\"", screen);
                Assert.Contains("TopLeft/Panel/Silver  label \"1000\"", screen);
                Assert.Contains("TopLeft/Panel/Gold  label \"100\"", screen);
                Assert.DoesNotContain("UIResource/CreateRole", screen);
            }
        }

        [Fact]
        public void DuplicateRoleNameKeepsTheWindowForAnotherTry()
        {
            // The first C2S_Create gets code 2, the duplicate-name refusal. The window must stay
            // open so the retry with Hero2 goes out as the second C2S_Create.
            using (GameRun run = new GameRun("on C2S_Create\n  send S2C_Create u8 2\n" + GameRun.ExampleScript))
            {
                run.LogIn("hero01", "secret1");
                CreateRole(run);
                string screen = run.Until("名字重复，创建角色失败！");
                Assert.Contains("UIResource/CreateRole/Anchor/Panel/enterBtn", screen);
                run.Do("type UIResource/CreateRole/Anchor/Panel/textfield Hero2");
                run.Do("click UIResource/CreateRole/Anchor/Panel/enterBtn");
                Assert.Equal("Hero2", Text(run.Request("C2S_Create", 2).Data, 1, 64));
                run.Until(MainName);
            }
        }

        [Fact]
        public void OtherPlayersWalkInAndOutOfTheCity()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.LogIn("hero01", "secret1");
                run.Until(MainName);
                // Unprompted pushes: player 1002 appears at (100,100) and is moved toward
                // (300,100), and the client must add an E_OtherPlayer1002 node under RoleRoot.
                run.Server.Push(ReplyScript.BuildMessage("send S2C_PlayerMoveIn i32 1002 str64 \"Rival\" str64 \"\" u8 0 u8 1 u8 0 i32 -1 f32 100 f32 100 i32 0"));
                run.Server.Push(ReplyScript.BuildMessage("send S2C_PlayerMoveTo i32 1002 f32 300 f32 100"));
                run.Until("RoleRoot/E_OtherPlayer1002");
                run.Server.Push(ReplyScript.BuildMessage("send S2C_PlayerMoveOut i32 1002"));
                // The wait lets the pushed move-out be handled before show dumps the screen.
                run.Do("wait 1");
                Assert.DoesNotContain("E_OtherPlayer1002", run.Do("show"));
            }
        }

        [Fact]
        public void DroppedConnectionShowsReconnectingAndLogsInAgain()
        {
            using (GameRun run = new GameRun(GameRun.ExistingRole()))
            {
                run.LogIn("hero01", "secret1");
                run.Until(MainName);
                // With every connection dropped, the client must show the reconnect window, send a
                // second login with the same session code, then ask again for account details.
                run.Server.DropClients();
                run.Until("UIResource/MobReConnecting");
                ReceivedRequest again = run.Request("C2S_Login", 2);
                Assert.Equal("1001:abc", Text(again.Data, 3, 128));
                run.Request("C2S_GetAccountDetailInfo", 2);
            }
        }
    }
}
