using System.Collections.Generic;
using System.IO;
using EvriLor;
using EvriLor.Update;
using EvriLor.Update.UpdateControl;
using EvriLor.Update.UpdateControl.Util;
using EvriLor.UpdateExample;
using Microsoft.Win32;
using Xunit;
using Path = System.IO.Path;
using EnginePath = EvriLor.Update.UpdateControl.Util.Path;

namespace Program.Tests.EvriLorUpdate
{
    // The update page's jobs, run as the page runs them (UpdatePage's steps in the console page) against the stand-in server.
    [Collection("EvriLorUpdate")]
    public class UpdateJobTests
    {
        private readonly EngineMachine m;
        /// <summary>
        /// Computed on each access, not cached, since Clear removes that folder.
        /// </summary>
        private string Temp { get { return EnginePath.GetDownloadTempPath(); } }

        public UpdateJobTests(EngineMachine machine)
        {
            m = machine;
            m.InstallAndPublish();
        }

        [Fact]
        public void Notices_come_from_the_server()
        {
            // Each line is a notice kind, then a URL and two more semicolon-separated fields; only
            // the front URL is checked.
            File.WriteAllText(Path.Combine(m.Box.Data, "notices.txt"), "FrontNotice=http://127.0.0.1/front;f;1\nSelectNotice=http://127.0.0.1/select;s;1\nEndNotice=http://127.0.0.1/end;e;1\n");
            UpdatePage.Init();

            Assert.Equal(UpdateServerResult.OK, UpdatePage.GetADUri());
            IUpdateInfo info = UpdatePage.m_updateServer.GetInformation();
            Assert.Equal("http://127.0.0.1/front", info.GetFrontNoticeUrl());
        }

        [Fact]
        public void Check_reports_the_newer_version_as_not_latest_after_the_disk_space_check()
        {
            UpdatePage.Init();
            UpdatePage.GetADUri();

            Assert.Equal(UpdateServerResult.OK, UpdatePage.IsLate());
            Assert.False(UpdatePage.m_updateServer.GetIsLatest());
            // One entry per outdated product: its lower-cased name, the offered version 1;6 and
            // the key to read it.
            Assert.Equal(new[] { "talretecutils_2020;1;6;key6" }, UpdatePage.m_updateServer.GetOldProductList().ToArray());
        }

        [Fact]
        public void Research_reads_the_product_cabinet_with_its_key_and_lists_the_shown_items()
        {
            UpdatePage.Init();
            UpdatePage.GetADUri();
            List<string> shown = new List<string>();

            Assert.Equal(UpdateServerResult.OK, UpdatePage.UpdateCheck(shown));
            Assert.True(File.Exists(Path.Combine(Temp, "talretecutils_2020", "talretecutils_2020.cab")));
            // Only the Viewer part is shown, indented under the package name, with its title and
            // version; the hidden Fonts part is not listed.
            Assert.Equal(new[] { "Utils", "  Document viewer 1.0.6" }, shown.ToArray());
            UpdateItem item = (UpdateItem)UpdatePage.m_updateServer.GetUpdateList()[0];
            Assert.Equal(2, item.GetFilter().GetProductList().Count);   // the hidden Fonts is updated too
        }

        [Fact]
        public void Update_applies_the_files_and_versions_logs_the_steps_and_reports_to_the_server()
        {
            UpdatePage.Init();
            UpdatePage.GetADUri();
            UpdatePage.UpdateCheck(new List<string>());

            Assert.Equal(UpdateServerResult.OK, UpdatePage.m_updateServer.RunUpdate());
            Assert.Equal("viewer 6", m.Box.ReadInstalled("Bin\\viewer.txt"));
            Assert.Equal("new file", m.Box.ReadInstalled("Bin\\viewer.dat"));
            Assert.Equal("fonts 6", m.Box.ReadInstalled("Fonts\\fonts.txt"));
            // Both the product's and the component's Delta move to 6.
            Assert.Equal("6", Sandbox.RegValue(EngineMachine.Product, "Delta"));
            Assert.Equal("6", Sandbox.RegValue(EngineMachine.Product + "\\Viewer", "Delta"));
            string log = File.ReadAllText(Path.Combine(Temp, "Update.log"));
            Assert.Contains("[Download]", log);
            Assert.Contains("Apply talretecutils_2020 Viewer", log);
            Assert.Contains("Action=Done", log);
            // The server's report holds the product at its old version 1;5, followed by further
            // tab-separated values.
            Assert.Contains("\ttalretecutils_2020;1;5\t11.0\tTrue\t10", File.ReadAllText(Path.Combine(m.Box.Data, "reports.txt")));

            // Clear removes the whole download temp folder, including the cabinets and the log.
            UpdatePage.m_updateServer.Clear();
            Assert.False(Directory.Exists(Temp));
        }

        [Fact]
        public void Two_products_with_a_same_named_component_each_get_their_own_files()
        {
            m.Box.Reset();
            foreach (string name in new[] { "Alpha", "Beta" })
            {
                Part help = new Part { Name = "Help", Delta = "2" };
                help.Files["Help\\index.htm"] = name.ToLower() + " help 2";
                m.Box.Install(name + "_2021", name, "1", "1", new Part { Name = "Help", Delta = "1" });
                m.Box.Publish(name + "_2021", name, "1", "2", name + "key", help);
                // Each product gets its own install Path, so each product's Help component must be
                // written under that product's own folder.
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + Constants.HKLM_UPDATE + "\\" + name + "_2021", "Path", Path.Combine(m.Box.InstallPath, name));
            }
            UpdatePage.Init();
            UpdatePage.GetADUri();
            UpdatePage.UpdateCheck(new List<string>());

            Assert.Equal(UpdateServerResult.OK, UpdatePage.m_updateServer.RunUpdate());
            Assert.Equal("alpha help 2", m.Box.ReadInstalled("Alpha\\Help\\index.htm"));
            Assert.Equal("beta help 2", m.Box.ReadInstalled("Beta\\Help\\index.htm"));
        }

        [Fact]
        public void Abort_during_the_run_stops_it_and_rolls_back_what_was_applied()
        {
            UpdatePage.Init();
            UpdatePage.GetADUri();
            UpdatePage.UpdateCheck(new List<string>());
            // Switching the step to Abort from inside the apply callback is what the cancel button
            // does in the middle of a run.
            UpdatePage.ApplyProgress = value => UpdatePage.CurrentUpdateStep = UpdatePage.UpdateStepEnum.Abort;   // the cancel button

            Assert.Equal(UpdateServerResult.Error_UserAbort, UpdatePage.DoUpdate());
            // A single UserAbortCheck dialog is raised for the cancel.
            Assert.Equal(new[] { UpdateServerResult.UserAbortCheck }, UpdatePage.Dialogs.ToArray());
            Assert.Equal("viewer 5", m.Box.ReadInstalled("Bin\\viewer.txt"));
            Assert.Null(m.Box.ReadInstalled("Bin\\viewer.dat"));
            Assert.Equal("fonts 5", m.Box.ReadInstalled("Fonts\\fonts.txt"));
            Assert.Equal("5", Sandbox.RegValue(EngineMachine.Product + "\\Viewer", "Delta"));
            Assert.Equal("5", Sandbox.RegValue(EngineMachine.Product, "Delta"));
        }

        [Fact]
        public void A_failed_apply_rolls_back_to_the_files_there_before()
        {
            // Plain text in place of a cabinet fails this run; whatever it had applied is undone,
            // so Viewer is back at 5 and the added file is gone.
            File.WriteAllText(m.ServerFile("Fonts.cab"), "not a cabinet");
            UpdatePage.Init();
            UpdatePage.GetADUri();
            UpdatePage.UpdateCheck(new List<string>());

            Assert.Equal(UpdateServerResult.Error_No_Cabinet_File, UpdatePage.DoUpdate());
            Assert.Equal(new[] { UpdateServerResult.Error_No_Cabinet_File }, UpdatePage.Dialogs.ToArray());
            Assert.Equal("viewer 5", m.Box.ReadInstalled("Bin\\viewer.txt"));
            Assert.Null(m.Box.ReadInstalled("Bin\\viewer.dat"));
            Assert.Equal("5", Sandbox.RegValue(EngineMachine.Product + "\\Viewer", "Delta"));
        }

        [Fact]
        public void Self_update_downloads_its_cabinet_and_extracts_only_the_updater_folder()
        {
            m.Box.Reset();
            Part updater = new Part { Name = "HncUpdate", Title = "Updater", Delta = "5" };
            m.Box.Install(EngineMachine.Product, "Utils", "1", "5", updater);
            Part newUpdater = new Part { Name = "HncUpdate", Title = "Updater", Delta = "6", SelfUpdate = true, Execute = "HncUpdate\\Setup.exe" };
            newUpdater.Files["HncUpdate\\updater.txt"] = "updater 6";
            newUpdater.Files["Other\\other.txt"] = "not the updater's";
            m.Box.Publish(EngineMachine.Product, "Utils", "1", "6", "key6", newUpdater);
            UpdatePage.Init();
            UpdatePage.GetADUri();

            // Only the updater part is newer, so UpdateCheck returns OK_OnlySelfUpdate after
            // raising one OK_SelfUpdate dialog.
            Assert.Equal(UpdateServerResult.OK_OnlySelfUpdate, UpdatePage.UpdateCheck(new List<string>()));
            Assert.Equal(new[] { UpdateServerResult.OK_SelfUpdate }, UpdatePage.Dialogs.ToArray());
            string staged = Path.Combine(Temp, "PrepareInstallTemp");
            // Only the HncUpdate folder is extracted into PrepareInstallTemp; the Other folder in
            // the same cabinet is left out.
            Assert.Equal("updater 6", File.ReadAllText(Path.Combine(staged, "HncUpdate", "updater.txt")));
            Assert.False(Directory.Exists(Path.Combine(staged, "Other")));
            // The new updater's delta is kept in UpdateMain's static field.
            Assert.Equal("6", UpdateMain.m_SelfUpdateDelta);

            // the updater's cabinet comes down broken: nothing is launched from what an earlier self-update left there
            m.Box.Reset();
            m.Box.Install(EngineMachine.Product, "Utils", "1", "5", updater);
            m.Box.Publish(EngineMachine.Product, "Utils", "1", "6", "key6", newUpdater);
            Directory.CreateDirectory(Path.Combine(staged, "HncUpdate"));
            File.WriteAllText(Path.Combine(staged, "HncUpdate", "Setup.exe"), "left from an earlier self-update");   // no program: starting it throws
            // Answering the self-update dialog breaks the cabinet before it is fetched;
            // UpdateCheck returning without an exception shows the stale Setup.exe was not
            // started.
            UpdatePage.Answer = result => { File.WriteAllText(m.ServerFile("HncUpdate.cab"), "not a cabinet"); return NoticeMsgBox.ButtonType.OK; };
            UpdatePage.Init();
            UpdatePage.GetADUri();

            Assert.Equal(UpdateServerResult.OK_OnlySelfUpdate, UpdatePage.UpdateCheck(new List<string>()));
        }
    }
}
