/*
 * Checks the frame proxy against the engine: activation and the shared app context, view focus,
 * file checks, actions and track-change mode, idle redraws, dropped files, plugin registration and
 * disposal. Calls the engine makes back into the app land in a RecordingFrameSite, whose Calls
 * list the asserts search. A second test makes the engine refuse bad input. A third checks that
 * IsInstalledHword follows whether Hword.exe exists beside the test assembly.
 */
using System;
using System.IO;
using HwpAppModule;
using Xunit;

namespace Program.Tests.HwpAppModule
{
    public unsafe class FrameTests
    {
        [Fact]
        public void FrameActivatesTakesItsViewAnswersChecksAndCommandsAndReleasesItsEngineFrame()
        {
            var site = new RecordingFrameSite();
            var other = new HwpFrameProxy(new RecordingFrameSite());
            // No using blocks here, since the test disposes the frame midway to check what
            // disposal clears.
            var frame = new HwpFrameProxy(site);
            var doc = new HwpAppDocProxy(frame);
            var view = new HwpAppViewProxy(frame, doc);
            other.SetActive();
            frame.SetActive();
            // The app context keeps the active frame as a 32-bit value, so the native pointer is
            // cast to int for the comparison; the frame activated last gets Level 1 and the
            // earlier one falls back to 0.
            Assert.Equal((int)frame.GetNative(), Module1.HwpGetAppCtx()->ActiveFrame);
            Assert.Equal(0, other.GetNative()->Level);
            Assert.Equal(1, frame.GetNative()->Level);

            frame.SetActiveView(view);
            frame.SetFocusMainView();
            Assert.Equal((int)view.GetNative(), frame.GetNative()->FocusView);
            // Taking the view back out clears the frame's ActiveView to 0.
            frame.AddDeleteView(view);
            Assert.Equal(0, frame.GetNative()->ActiveView);

            string temp = EngineFiles.Temp(".hwp");
            EngineFiles.Open(doc, temp);
            Assert.True(frame.CheckTempPath(doc));
            Assert.True(frame.CheckDefaultFormat(doc));

            Assert.False(frame.IsTrackChangeMode());
            // Action 1 turns track-change mode on and makes the engine call OnUpdateUI with sync
            // false, recorded as "update ui False".
            Assert.True(frame.DoAction(1));
            Assert.True(frame.IsTrackChangeMode());
            Assert.Contains("update ui False", site.Calls);
            Assert.True(frame.OnTrackChangeAuthor(2));
            Assert.True(frame.SetPrintPaper(3));
            Assert.Equal(3, frame.GetNative()->PrintPaper);

            frame.UpdateAllWindows();
            frame.UpdateAllWindows();
            // Two updates leave one idle pass of work: the first OnIdle answers true and the next
            // answers false.
            Assert.True(frame.OnIdle());
            Assert.False(frame.OnIdle());

            // The native block holds two names followed by an empty one; each name reaches the
            // site as its own open call.
            Assert.True(frame.OnDropFiles(EngineFiles.Native("a.hwp\0b.hwp\0")));
            Assert.Contains("open a.hwp", site.Calls);
            Assert.Contains("open b.hwp", site.Calls);

            Assert.True(frame.RegisterStartPluginActionModule());
            Assert.True(frame.RegisterStartPluginWorkspaceModule());
            frame.NotifyFrameCreated();
            Assert.Equal(1, frame.GetNative()->Created);

            frame.Dispose();
            // Disposal nulls the native pointer and clears the app context's active frame, after
            // which registration is refused.
            Assert.True(frame.GetNative() == null);
            Assert.Equal(0, Module1.HwpGetAppCtx()->ActiveFrame);
            Assert.False(frame.RegisterStartPluginActionModule());
            other.Dispose();
            File.Delete(temp);
        }

        [Fact]
        public void FrameRefusesWhatTheEngineCannotDo()
        {
            // With OpenResult false the site reports every open as failed, so a dropped file list
            // is refused.
            var site = new RecordingFrameSite { OpenResult = false };
            using (var frame = new HwpFrameProxy(site))
            using (var doc = new HwpAppDocProxy(frame))
            {
                Assert.False(frame.DoAction(0));
                Assert.False(frame.DoPreviewAction(5));
                Assert.False(frame.OnTrackChangeAuthor(-1));
                Assert.False(frame.SetBlogAccount(-1));
                Assert.False(frame.OnDropFiles(IntPtr.Zero));
                Assert.False(frame.OnDropFiles(EngineFiles.Native("x.hwp\0")));
                Assert.True(frame.RegisterStartPluginActionModule());
                // A second registration of the same module is refused.
                Assert.False(frame.RegisterStartPluginActionModule());
                Assert.False(frame.OleCloseInplaceItem());
                string text = EngineFiles.Temp(".txt");
                EngineFiles.Open(doc, text);
                // A .txt file fails the default format check that a .hwp file passes.
                Assert.False(frame.CheckDefaultFormat(doc));
                File.Delete(text);
                // With drawing off, an update leaves nothing for OnIdle to do.
                frame.SetDrawAllWindows(false);
                frame.UpdateAllWindows();
                Assert.False(frame.OnIdle());
            }
        }

        [Fact]
        public void IsInstalledHwordAnswersFromTheEngine()
        {
            string hword = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Hword.exe");
            // The file is deleted first so the check starts with no file present, and the finally
            // removes it again.
            File.Delete(hword);
            Assert.False(HwpNativeUtilFuncCaller.IsInstalledHword());
            File.WriteAllText(hword, "");
            try
            {
                Assert.True(HwpNativeUtilFuncCaller.IsInstalledHword());
            }
            finally
            {
                File.Delete(hword);
            }
        }
    }
}
