/*
 * Checks how failures at each stage map to a result code and, through PageUtil, to the message and
 * button the page shows. The constructor reinstalls and republishes before every test, because
 * tests rewrite the update registry key or the server's data. A closed port or a protocol other
 * than tcp makes GetADUri and IsLate report an unknown server. A deleted product cabinet fails
 * UpdateCheck with one dialog, and a key changed on the server after UpdateCheck makes the run
 * fail with Error_Packet while the installed files stay as they were.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using EvriLor;
using EvriLor.Update;
using EvriLor.Update.UpdateControl;
using Microsoft.Win32;
using Xunit;
using Path = System.IO.Path;
using EnginePath = EvriLor.Update.UpdateControl.Util.Path;

namespace Program.Tests.EvriLorUpdate
{
    // An unknown server, a missing cabinet and a wrong key: each result, and the message and buttons the page shows for it.
    [Collection("EvriLorUpdate")]
    public class ServerErrorTests
    {
        private readonly EngineMachine m;

        public ServerErrorTests(EngineMachine machine)
        {
            m = machine;
            // xUnit creates a new instance per test, so each test starts from 1;5 installed and
            // 1;6 published.
            m.InstallAndPublish();
        }

        [Fact]
        public void An_unknown_server_cannot_be_reached()
        {
            // Port 0 lets the system pick a free port; stopping the listener at once leaves an
            // address nothing listens on.
            TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            int port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            // Writes the Server value before Init, which reads it.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Constants.HKLM_UPDATE, true))
                key.SetValue("Server", "127.0.0.1:" + port);
            UpdatePage.Init();

            Assert.Equal(UpdateServerResult.Error_Unknown_Update_Server, UpdatePage.GetADUri());
            Assert.Equal(UpdateServerResult.Error_Unknown_Update_Server, UpdatePage.IsLate());
            Assert.Equal("Cannot connect to the update server. Please try again later.", PageUtil.ErrorCodeToMessage(UpdateServerResult.Error_Unknown_Update_Server));
            Assert.Equal(NoticeMsgBox.ButtonType.OK, PageUtil.ErrorCodeToButtonType(UpdateServerResult.Error_Unknown_Update_Server));
        }

        [Fact]
        public void A_protocol_other_than_tcp_or_no_update_key_is_an_unknown_server()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Constants.HKLM_UPDATE, true))
                key.SetValue("Protocol", "ftp");
            UpdatePage.Init();
            Assert.Equal(UpdateServerResult.Error_Unknown_Update_Server, UpdatePage.GetADUri());
            Assert.Equal(UpdateServerResult.Error_Unknown_Update_Server, UpdatePage.IsLate());

            // After Reset the update key is absent, and GetADUri must still give
            // Error_Unknown_Update_Server.
            m.Box.Reset();
            UpdatePage.Init();
            Assert.Equal(UpdateServerResult.Error_Unknown_Update_Server, UpdatePage.GetADUri());
        }

        [Fact]
        public void A_missing_product_cabinet_fails_the_research()
        {
            File.Delete(m.ServerFile(EngineMachine.Product + ".cab"));
            UpdatePage.Init();
            UpdatePage.GetADUri();

            Assert.Equal(UpdateServerResult.NO, UpdatePage.UpdateCheck(new List<string>()));
            // Dialogs records what the page would show: exactly one NO.
            Assert.Equal(new[] { UpdateServerResult.NO }, UpdatePage.Dialogs.ToArray());
            Assert.Equal("Cannot read the update information from the update server.", PageUtil.ErrorCodeToMessage(UpdateServerResult.NO));
            Assert.Equal(NoticeMsgBox.ButtonType.OK, PageUtil.ErrorCodeToButtonType(UpdateServerResult.NO));
        }

        [Fact]
        public void A_wrong_key_is_refused_by_the_server_and_cannot_read_the_xml()
        {
            UpdatePage.Init();
            UpdatePage.GetADUri();
            UpdatePage.UpdateCheck(new List<string>());
            // the server republishes 1;6 under another key after the research: the run asks with the old one
            string products = Path.Combine(m.Box.Data, "products.txt");
            // Changes only the key field of the product's semicolon-separated line.
            File.WriteAllText(products, File.ReadAllText(products).Replace(";key6;", ";key6b;"));

            Assert.Equal(UpdateServerResult.Error_Packet, UpdatePage.DoUpdate());
            Assert.Equal("viewer 5", m.Box.ReadInstalled("Bin\\viewer.txt"));
            Assert.Equal("The update server refused the update information.", PageUtil.ErrorCodeToMessage(UpdateServerResult.Error_Packet));
            Assert.Equal(NoticeMsgBox.ButtonType.OK, PageUtil.ErrorCodeToButtonType(UpdateServerResult.Error_Packet));

            // the page's list of a stopped update reads the kept cabinet with the kept key
            m.InstallAndPublish();
            UpdatePage.Init();
            UpdatePage.GetADUri();
            UpdatePage.UpdateCheck(new List<string>());
            string cab = Path.Combine(EnginePath.GetDownloadTempPath(), "talretecutils_2020", "talretecutils_2020.cab");
            string package = null, name = null, version = null;
            UpdatePage.m_updateServer.UpdateListInfo(cab, "key6b", ref package, ref name, ref version);
            // With the wrong key the cabinet cannot be read: the package comes back empty and the
            // version is only the separator.
            Assert.Equal(new[] { "", ";" }, new[] { package, version });
            UpdatePage.m_updateServer.UpdateListInfo(cab, "key6", ref package, ref name, ref version);
            Assert.Equal(new[] { "Utils", "1;6" }, new[] { package, version });
        }
    }
}
