/*
 * Exercises the frame's UI helper across several areas: gallery counts, selections and item sets;
 * table creation bounds; header and footer types; and template files found on disk. It also covers
 * track-change check state, and brush and gradient values read back from the global parameter sets
 * stored under each ParameterType. Brush builds the parameter sets the brush test feeds in. It
 * leaves out any key whose argument is null, so the helper's answers for missing values can be
 * checked.
 */
using System;
using System.IO;
using HncParameterSetModule;
using HwpAppModule;
using Xunit;

namespace Program.Tests.HwpAppModule
{
    public unsafe class UIHelperTests
    {
        /// <summary>
        /// The type goes under integer key 40962 of the outer set; a gradient style goes under key
        /// 40961 of a nested set stored at 40964.
        /// </summary>
        private static HncParameterSet Brush(int? type, int? gradientStyle)
        {
            var set = new HncParameterSet();
            if (type.HasValue)
                set.SetInt(40962, type.Value);
            if (gradientStyle.HasValue)
            {
                var gradient = new HncParameterSet();
                gradient.SetInt(40961, gradientStyle.Value);
                set.SetItemSet(40964, gradient);
            }
            return set;
        }

        [Fact]
        public void GalleriesTablesTemplatesAndHeaderFooterKeepWhatTheAppSets()
        {
            using (var frame = new HwpFrameProxy(new RecordingFrameSite()))
            {
                HwpUIHelper helper = frame.GetUIHelper();
                // The chart style gallery has 48 items and no selection, shown as -1, until
                // ApplyItem picks one.
                Assert.Equal(48, helper.GetItemCount(Module1.GalleryChartStyle, 0));
                Assert.Equal(-1, helper.GetSelectedItemIndex(Module1.GalleryChartStyle, 0));
                Assert.True(helper.ApplyItem(Module1.GalleryChartStyle, 0, 5));
                Assert.Equal(5, helper.GetSelectedItemIndex(Module1.GalleryChartStyle, 0));
                Assert.Equal(5, helper.GetChartStyleIndex());
                Assert.True(helper.ApplyItem(Module1.GalleryDash, 0, 2));
                Assert.Equal(2, helper.GetDashStyleIndex());
                var item = new HncParameterSet();
                // The item set for index 3 is filled with that index under key 3.
                Assert.True(helper.GetItemSet(Module1.GalleryArrow, 1, 3, item));
                Assert.Equal(3, item.GetInt(3));

                Assert.True(helper.TableCreateRowCol(3, 4));
                // The row count reaches the frame's native UI helper record.
                Assert.Equal(3, Module1.GetFrameUIHelper(frame.GetNative())->TableRows);

                // Header and footer keep separate types, chosen by the bool.
                helper.SetHeaderFooterType(true, 2);
                helper.SetHeaderFooterType(false, 5);
                Assert.Equal(2, helper.GetHeaderFooterType(true));
                Assert.Equal(5, helper.GetHeaderFooterType(false));

                // One template file is placed in a Template folder beside the test assembly. The
                // helper then counts 5 templates and reports index 4 as downloaded but not index
                // 0. The folder is deleted in the finally.
                string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Template");
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, "letter.hwt"), "");
                try
                {
                    helper.InitializeTemplateFile();
                    Assert.Equal(5, helper.GetTemplateFilesCount());
                    Assert.True(helper.IsDownloadedTemplateIndex(4));
                    Assert.False(helper.IsDownloadedTemplateIndex(0));
                }
                finally
                {
                    Directory.Delete(folder, true);
                }
            }
        }

        [Fact]
        public void TrackChangeActionReadsAsCheckedAndUncheckedAgain()
        {
            using (var frame = new HwpFrameProxy(new RecordingFrameSite()))
            {
                // Each DoAction(1) flips the checked state, so two calls return it to unchecked.
                Assert.True(frame.DoAction(1));
                Assert.True(frame.GetUIHelper().IsCheckedAction(1));
                Assert.True(frame.DoAction(1));
                Assert.False(frame.GetUIHelper().IsCheckedAction(1));
            }
        }

        [Fact]
        public void GalleryAndTableRequestsOutOfRangeAreRefused()
        {
            using (var frame = new HwpFrameProxy(new RecordingFrameSite()))
            {
                HwpUIHelper helper = frame.GetUIHelper();
                // Indexes run from 0 to 47, so 48 is refused.
                Assert.False(helper.ApplyItem(Module1.GalleryChartStyle, 0, 48));
                Assert.False(helper.ApplyItem(99, 0, 0));
                Assert.Equal(0, helper.GetItemCount(-1, 0));
                // A null item set is refused.
                Assert.False(helper.GetItemSet(Module1.GalleryDash, 0, 1, null));
                // Zero rows is refused, and so are 65 columns.
                Assert.False(helper.TableCreateRowCol(0, 4));
                Assert.False(helper.TableCreateRowCol(3, 65));
            }
        }

        [Fact]
        public void BrushTypesSwapPictureAndGradientAndGradientStylesComeFromTheSelectionsSets()
        {
            using (var frame = new HwpFrameProxy(new RecordingFrameSite()))
            {
                HwpUIHelper helper = frame.GetUIHelper();
                // Before any set is stored, each getter answers -1 and the brush is not enabled.
                Assert.Equal(-1, helper.GetBrushType());
                Assert.Equal(-1, helper.GetGradientStyle(false));
                Assert.False(helper.IsEnableBrush());

                Assert.True(helper.SetGlobalParameterSet(Brush(3, 2), ParameterType.Brush));
                Assert.True(helper.SetGlobalParameterSet(Brush(4, null), ParameterType.PenBrush));
                Assert.True(helper.SetGlobalParameterSet(Brush(1, 6), ParameterType.TextBrush));
                Assert.True(helper.SetGlobalParameterSet(Brush(null, 1), ParameterType.TextPenBrush));
                // The brush type is read from the PenBrush set (4), and the pen brush type from
                // the Brush set (3).
                Assert.Equal(4, helper.GetBrushType());
                Assert.Equal(3, helper.GetPenBrushType());
                // Gradient styles come from the nested sets: Brush gives 2, while PenBrush has
                // none and gives -1; the text pair gives 6 and 1.
                Assert.Equal(2, helper.GetGradientStyle(false));
                Assert.Equal(-1, helper.GetGradientStyle(true));
                Assert.Equal(6, helper.GetTextGradientStyle(false));
                Assert.Equal(1, helper.GetTextGradientStyle(true));
                // TextBrush gives type 1; TextPenBrush has no type key, so it gives -1.
                Assert.Equal(1, helper.GetTextBrushType(false));
                Assert.Equal(-1, helper.GetTextBrushType(true));
                Assert.Equal(2, helper.GetGradientGroupType());
                Assert.True(helper.IsEnableBrush());

                Assert.True(helper.SetGlobalParameterSet(Brush(2, null), ParameterType.Brush));
                Assert.Equal(2, helper.GetBrushType());
                // A ParameterType value of 9 is refused.
                Assert.False(helper.SetGlobalParameterSet(Brush(2, null), (ParameterType)9));

                // Linear direction indexes: 90 degrees gives 2, and -45 gives 7.
                Assert.Equal(2, helper.GetGradientLinearDirectionIndex(90f));
                Assert.Equal(7, helper.GetGradientLinearDirectionIndex(-45f));
                HncParameterSet face = Brush(null, 3);
                // The face set adds keys 40966 and 40967, with 80 and 10, to the nested set of
                // style 3, giving index 1; a set without a nested set gives -1.
                face.GetItemSet(40964).SetInt(40966, 80);
                face.GetItemSet(40964).SetInt(40967, 10);
                Assert.Equal(1, helper.GetGradientFaceDirectionIndex(face));
                Assert.Equal(-1, helper.GetGradientFaceDirectionIndex(Brush(1, null)));
            }
        }
    }
}
