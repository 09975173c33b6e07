/*
 * Drives one engine document through its life using the proxy objects: it is made new and empty,
 * filled, marked changed, opened from a temporary file, saved, cleared and closed, with the native
 * fields and the bookmark manager checked after each step. A second test checks that building a
 * compare document puts its frame into work joining, and that the frame's close process accepts
 * only that document. Proxies are disposed in reverse order of creation, so the document goes
 * before its frame.
 */
using System.IO;
using HwpAppModule;
using Xunit;

namespace Program.Tests.HwpAppModule
{
    public unsafe class DocumentTests
    {
        [Fact]
        public void DocumentIsMadeLoadedChangedSavedAndClearedInTheEngine()
        {
            using (var frame = new HwpFrameProxy(new RecordingFrameSite()))
            using (var doc = new HwpAppDocProxy(frame))
            {
                Assert.True(doc.NewDocument(false, false));
                Assert.True(doc.IsEmpty());
                Assert.True(doc.IsDocumentEmpty());
                // With no path yet, the auto-save file is noname.asv in an HwpAutoSave folder.
                Assert.EndsWith(Path.Combine("HwpAutoSave", "noname.asv"), doc.GetAutoSaveFilePath());
                Assert.True(doc.LoadBatangDoc());
                Assert.Equal(1, doc.GetHwpDocument().GetBookmarkManager().UpdateCount);

                doc.NotifyDocChanged();
                Assert.False(doc.IsEmpty());
                Assert.Equal(1, doc.IsModified());
                // Saving is refused while the document has no path, even though it is marked
                // changed.
                Assert.False(doc.SaveDocument(0));

                string path = EngineFiles.Temp(".hwp");
                EngineFiles.Open(doc, path);
                Assert.Equal(path, doc.GetPathName());
                Assert.False(doc.IsDocumentEmpty());
                doc.NotifyDocChanged();
                // Save passes its attribute through: 7 lands in the native SavedAttr and the
                // modified count drops back to 0.
                Assert.True(doc.SaveDocument(7));
                Assert.Equal(0, doc.IsModified());
                Assert.Equal(7u, doc.GetNative()->SavedAttr);
                // Once a file is opened, the auto-save file takes that file's name with .asv, in
                // HwpAutoSave under the temp folder.
                Assert.Equal(Path.Combine(Path.Combine(Path.GetTempPath(), "HwpAutoSave"), Path.GetFileNameWithoutExtension(path) + ".asv"), doc.GetAutoSaveFilePath());

                // Clear empties the document, marks it modified again and updates the bookmarks a
                // second time, so the count goes from 1 to 2.
                doc.Clear();
                Assert.True(doc.IsEmpty());
                Assert.Equal(1, doc.IsModified());
                Assert.Equal(2, doc.GetHwpDocument().GetBookmarkManager().UpdateCount);
                doc.NotifyDocChanged();
                Assert.True(doc.DeleteContents());
                Assert.True(doc.IsEmpty());

                doc.NotifyDocClosingBefore();
                // The Closing field counts the two notices, reading 1 after the first and 2 after
                // the second.
                Assert.Equal(1, doc.GetNative()->Closing);
                doc.NotifyDocClosedAfter();
                Assert.Equal(2, doc.GetNative()->Closing);
                File.Delete(path);
            }
        }

        [Fact]
        public void CompareDocumentJoinsItsFrameAndAPlainDocumentDoesNot()
        {
            using (var frame = new HwpFrameProxy(new RecordingFrameSite()))
            using (var plain = new HwpAppDocProxy(frame))
            {
                Assert.False(frame.IsWorkJoining());
                var compare = new HwpFrameCompDocCli(frame);
                Assert.True(frame.IsWorkJoining());
                Assert.True(frame.OnCloseProcess(compare));
                Assert.False(frame.OnCloseProcess(plain));
                Assert.True(compare.IsEmpty());
                // compare is not in a using block, so it is disposed by hand before the frame it
                // joined.
                compare.Dispose();
            }
        }
    }
}
