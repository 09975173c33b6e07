/*
 * Checks engine rules that span more than one run, driving UpdatePage's static steps against the
 * shared sandbox. Restart replaces the UpdateLog singleton through reflection, so the next Init
 * reads the log file as a freshly started program would. Tests call it between a broken run and
 * the run that follows. The resume and rollback tests stop a run partway, by deleting a cabinet or
 * throwing from ApplyProgress, then check the installed files and registry after the restart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using EvriLor;
using EvriLor.Update.UpdateControl;
using EvriLor.Update.UpdateControl.Filter.Delta;
using EvriLor.UpdateExample;
using Xunit;
using Path = System.IO.Path;
using EnginePath = EvriLor.Update.UpdateControl.Util.Path;

namespace Program.Tests.EvriLorUpdate
{
    // The rules the jobs rest on: version compare, resuming from the update log, rollback after a crash, the disk-space sum.
    [Collection("EvriLorUpdate")]
    public class EngineRuleTests
    {
        private readonly EngineMachine m;

        public EngineRuleTests(EngineMachine machine)
        {
            m = machine;
        }

        // a new start of the program: the update log is read again from its file
        private static void Restart()
        {
            // Replaces the private static s_this with a new instance made through the non-public
            // constructor; if that field is renamed, GetField returns null and this helper throws.
            typeof(UpdateLog).GetField("s_this", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, Activator.CreateInstance(typeof(UpdateLog), true));
        }

        [Fact]
        public void A_product_at_the_server_version_or_unknown_to_the_server_is_latest()
        {
            m.Box.Reset();
            m.Box.Install(EngineMachine.Product, "Utils", "1", "6", EngineMachine.Viewer("6", "viewer 6"));
            // A product with no published entry on the server; it must not make the check report
            // an update.
            m.Box.Install("Unknown_2020", "Unknown", "1", "1");
            m.Box.Publish(EngineMachine.Product, "Utils", "1", "6", "key6", EngineMachine.Viewer("6", "viewer 6"));
            UpdatePage.Init();
            UpdatePage.GetADUri();

            // Both products count as latest, so IsLate, GetIsLatest and UpdateCheck agree that
            // there is no update.
            Assert.Equal(UpdateServerResult.Success_No_Update, UpdatePage.IsLate());
            Assert.True(UpdatePage.m_updateServer.GetIsLatest());
            Assert.Equal(UpdateServerResult.Success_No_Update, UpdatePage.UpdateCheck(new List<string>()));
        }

        [Fact]
        public void A_run_closed_during_the_download_resumes_after_the_downloaded_items()
        {
            m.InstallAndPublish();
            byte[] fonts = File.ReadAllBytes(m.ServerFile("Fonts.cab"));
            // The cabinet is missing when the run starts, so RunUpdate stops with
            // Error_No_Cabinet_File and leaves a stopped run for the next start to find.
            File.Delete(m.ServerFile("Fonts.cab"));
            UpdatePage.Init();
            UpdatePage.GetADUri();
            UpdatePage.UpdateCheck(new List<string>());
            Assert.Equal(UpdateServerResult.Error_No_Cabinet_File, UpdatePage.m_updateServer.RunUpdate());

            // the window was closed here; the Fonts cabinet comes back, the Viewer one is gone: only Fonts may be downloaded again
            File.WriteAllBytes(m.ServerFile("Fonts.cab"), fonts);
            // Viewer.cab is removed so that downloading it again would fail; the OK result below
            // shows the resumed run used the Viewer cabinet it had already fetched.
            File.Delete(m.ServerFile("Viewer.cab"));
            Restart();
            UpdatePage.Init();
            UpdatePage.GetADUri();
            Assert.True(UpdatePage.m_updateServer.IsAbortUpdate());
            Assert.Equal(UpdateServerResult.OK, UpdatePage.m_updateServer.IsResumeDoUpdate());
            UpdatePage.UpdateCheck(new List<string>());

            Assert.Equal(UpdateServerResult.OK, UpdatePage.DoUpdate());
            Assert.Equal("viewer 6", m.Box.ReadInstalled("Bin\\viewer.txt"));
            Assert.Equal("fonts 6", m.Box.ReadInstalled("Fonts\\fonts.txt"));
        }

        [Fact]
        public void A_run_that_died_while_applying_is_rolled_back_at_the_next_start()
        {
            m.InstallAndPublish();
            UpdatePage.Init();
            UpdatePage.GetADUri();
            UpdatePage.UpdateCheck(new List<string>());
            // Throwing from the progress callback stands for a crash after files were written: the
            // new viewer text is already in place.
            UpdatePage.ApplyProgress = value => { throw new IOException("the machine went down"); };
            Assert.Throws<IOException>(() => UpdatePage.m_updateServer.RunUpdate());
            Assert.Equal("viewer 6", m.Box.ReadInstalled("Bin\\viewer.txt"));

            UpdatePage.ApplyProgress = null;
            Restart();
            UpdatePage.Init();
            Assert.False(UpdatePage.m_updateServer.IsAbnormalStopped());   // Init has taken the record over
            UpdatePage.GetADUri();
            // Rollback brings back the old file, removes the file the update added and restores
            // the component's Delta to 5.
            UpdatePage.DoRollback();

            Assert.Equal("viewer 5", m.Box.ReadInstalled("Bin\\viewer.txt"));
            Assert.Null(m.Box.ReadInstalled("Bin\\viewer.dat"));
            Assert.Equal("5", Sandbox.RegValue(EngineMachine.Product + "\\Viewer", "Delta"));
        }

        [Fact]
        public void The_disk_space_needed_is_the_sum_over_the_items()
        {
            string temp = EnginePath.GetDownloadTempPath();
            // With size = free/6, one item needs 4/6 of the free space and fits; two items need
            // 8/6 and do not.
            long size = new DriveInfo(temp.Substring(0, 1)).TotalFreeSpace / 6;   // each item needs 4 times its size there
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(string.Format("<Product><A Size=\"{0}\"/><B Size=\"{0}\"/></Product>", size));
            CheckDiskSpace one = new CheckDiskSpace();
            CheckDiskSpace two = new CheckDiskSpace();

            one.AddTarget(new DeltaProductItem(xml.DocumentElement.ChildNodes[0], "None_2020", "", false));
            two.AddTarget(new DeltaProductItem(xml.DocumentElement.ChildNodes[0], "None_2020", "", false));
            two.AddTarget(new DeltaProductItem(xml.DocumentElement.ChildNodes[1], "None_2020", "", false));

            Assert.True(one.IsOK());
            Assert.False(two.IsOK());
        }
    }
}
