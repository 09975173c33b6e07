/*
 * Tests the UI helpers built on a frame: the UI helper, widget events, translation, spelling, UI
 * images, template managers, the ruler, the preview and the task view. Each helper is made on
 * word.Frame and checked against the native engine struct behind it, reached through HwordEngine
 * for the fixture's frame. Tests either write engine fields directly and compare the helper's
 * answers, or call the helper and read the fields back. Several tests cover refusals: out-of-range
 * arguments, a disposed frame, and an empty or missing folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using HncParameterSetModule;
using HwordAppModule;
using Xunit;

namespace Program.Tests.HwordAppModule
{
    public unsafe class UiServiceTests
    {
        [Fact]
        public void UIHelperCarriesGalleriesFormatsTablesBrushesThemesAndFontsToTheEngine()
        {
            using (var word = new Word())
            {
                var ui = new HwordUIHelper(word.Frame);
                // engine points at the frame's native UI helper struct, so fields written through
                // it can be read back through ui.
                CHwordUIHelper* engine = HwordEngine.UIHelper(word.Native);

                // Gallery 500 has 10 items in group 1.
                Assert.Equal(10, ui.GetItemCount(500, 1));
                Assert.True(ui.ApplyItem(500, 1, 4));
                Assert.Equal(4, ui.GetSelectedItemIndex(500, 1));
                // The selection comes back as a pair of group and item, here (1, 4) from the
                // ApplyItem call above.
                Assert.Equal(new KeyValuePair<int, int>(1, 4), ui.GetSelctionIndex(500));
                var item = new HncParameterSet();
                Assert.True(ui.GetItemSet(500, 2, 3, item));
                // The filled set holds the gallery, group and item under keys 1 to 3; key 4 holds
                // 24 for group 2, item 3.
                Assert.Equal(new[] { 500, 2, 3, 24 }, new[] { item.GetInt(1), item.GetInt(2), item.GetInt(3), item.GetInt(4) });

                // A shape type is checked only after RunInsertShapeAction has run for the same
                // category 0 and index 5.
                int shape = ui.GetGeometryShapeType(0, 5);
                Assert.False(ui.IsCheckedAction(shape));
                ui.RunInsertShapeAction(0, 5);
                Assert.True(ui.IsCheckedAction(shape));

                // The size is stored on the engine as given; the refusal test shows 0 rows and 64
                // columns rejected.
                Assert.True(ui.TableCreateRowCol(3, 4));
                Assert.Equal(3, engine->TableRows);
                Assert.Equal(4, engine->TableCols);

                // Both brush sets carry their type under key 5; the false slot is the brush and
                // the true slot the pen, and GetChartPenBrushType returns the pen's 2.
                var brush = new HncParameterSet();
                brush.SetInt(5, 7);
                ui.SetRecentBrush(brush, false);
                var pen = new HncParameterSet();
                pen.SetInt(5, 2);
                ui.SetRecentBrush(pen, true);
                Assert.Equal(7, ui.GetChartBrushType(false));
                Assert.Equal(2, ui.GetChartBrushType(true));
                Assert.Equal(2, ui.GetChartPenBrushType());

                // Theme gallery 600 has no items in group 2 until library 2 is loaded, and then it
                // has 10.
                Assert.Equal(0, ui.GetThemePresetItemCount(600, 2));
                Assert.True(ui.LoadThemeLibrary(2));
                Assert.Equal(10, ui.GetThemePresetItemCount(600, 2));

                // These fields are written straight into the engine struct; the getters return
                // them unchanged, and Chart3D of 1 reads as true.
                engine->FontSize = 11.5f;
                engine->Underline = 3;
                engine->Language = 1042;
                engine->DashStyle = 2;
                engine->Chart3D = 1;
                Assert.Equal(11.5f, ui.GetCurrentFontSize());
                Assert.Equal(3, ui.GetCurrentUnderlineIndex());
                Assert.Equal(1042, ui.GetCurrentLanguageCode());
                Assert.Equal(2, ui.GetDashStyleIndex());
                Assert.True(ui.Is3DChart());

                var print = new HncParameterSet();
                print.SetInt(6, 3);
                // false stores the given set and true fills the given set from what was stored, so
                // key 6 with value 3 comes back.
                ui.SerializePrintSettingData(print, false);
                var saved = new HncParameterSet();
                ui.SerializePrintSettingData(saved, true);
                Assert.Equal(3, saved.GetInt(6));
            }
        }

        [Fact]
        public void UIHelperRefusesWhatIsOutOfRangeAndAnswersDefaultsWithoutAFrame()
        {
            // Word is not in a using block because the test disposes it midway and then checks the
            // helper's answers without a frame.
            var word = new Word();
            var ui = new HwordUIHelper(word.Frame);
            // A selection is made first so that the (-1, -1) after disposal shows the lost frame,
            // not an empty selection.
            ui.ApplyItem(500, 1, 4);
            // Group 3 is outside gallery 500, so ApplyItem refuses it.
            Assert.False(ui.ApplyItem(500, 3, 0));
            Assert.Equal(-1, ui.GetSelectedItemIndex(500, 0));
            Assert.Equal(new KeyValuePair<int, int>(-1, -1), ui.GetSelctionIndex(501));
            // Index 10 is outside shape category 0 and gives -1.
            Assert.Equal(-1, ui.GetGeometryShapeType(0, 10));
            Assert.False(ui.GetItemSet(500, 0, 0, null));
            // Zero rows and 64 columns are both refused.
            Assert.False(ui.TableCreateRowCol(0, 4));
            Assert.False(ui.TableCreateRowCol(3, 64));
            Assert.False(ui.LoadThemeLibrary(4));

            // After the frame is destroyed, every call answers a default: -1 counts, false, 0 font
            // size and (-1, -1) selection.
            word.Dispose();
            Assert.Equal(-1, ui.GetItemCount(500, 1));
            Assert.False(ui.ApplyItem(500, 1, 4));
            Assert.Equal(0f, ui.GetCurrentFontSize());
            Assert.Equal(new KeyValuePair<int, int>(-1, -1), ui.GetSelctionIndex(500));
        }

        [Fact]
        public void WidgetEventsReachTheFrame()
        {
            using (var word = new Word())
            {
                var ui = new HwordUIHelper(word.Frame);
                // With the last argument true the event is accepted but nothing is selected; with
                // false, item 2 becomes the selection.
                Assert.True(HwordFrameWidgetEventHandleHelper.OnGroupItemSelected(word.Frame, 500, 1, 2, true));
                Assert.Equal(-1, ui.GetSelectedItemIndex(500, 1));
                Assert.True(HwordFrameWidgetEventHandleHelper.OnGroupItemSelected(word.Frame, 500, 1, 2, false));
                Assert.Equal(2, ui.GetSelectedItemIndex(500, 1));
                // Group 5 is rejected, as ApplyItem rejects group 3.
                Assert.False(HwordFrameWidgetEventHandleHelper.OnGroupItemSelected(word.Frame, 500, 5, 0, false));

                // A list change stores its index on the native frame; -1 is refused.
                Assert.True(HwordFrameWidgetEventHandleHelper.OnListChange(word.Frame, 7, 3));
                Assert.Equal(3, word.Native->ListItem);
                Assert.False(HwordFrameWidgetEventHandleHelper.OnListChange(word.Frame, 7, -1));

                // A spin change stores its value on the native frame; NaN is refused.
                Assert.True(HwordFrameWidgetEventHandleHelper.OnSpinChange(word.Frame, 9, 1.5));
                Assert.Equal(1.5, word.Native->SpinValue);
                Assert.False(HwordFrameWidgetEventHandleHelper.OnSpinChange(word.Frame, 9, double.NaN));
            }
        }

        [Fact]
        public void TranslationSetsLanguagesRunsAndAppliesPerItemAndForAll()
        {
            using (var word = new Word())
            {
                var t = new HwordTranslateManagerProxy(word.Frame);
                CHwordTranslateManager* engine = HwordEngine.Translation(word.Native);
                // Two translation items, 11 and 12, are added in part 0; the amounts and flags are
                // then written straight into the engine struct.
                HwordEngine.AddTranslationItem(word.Native, 0, 11);
                HwordEngine.AddTranslationItem(word.Native, 0, 12);
                engine->TotalAmount = 100;
                engine->ChargedAmount = 40;
                engine->ServiceFlags = 1 << 2;

                t.SetDocumentLanguageCode(1042);
                t.SetTranslateLanguageCode(1033);
                // Remaining is derived from the engine fields: total 100 minus charged 40 gives
                // 60.
                t.UpdateTranslateRemainAmount();
                Assert.Equal(new[] { 100, 60, 40 }, new[] { t.GetTranslateTotalAmount(), t.GetTranslateRemainAmount(), t.GetTranslateChargedAmount() });
                t.OnTranslateLanguageStart();
                Assert.Equal(1, t.GetTranslateState());
                // After the run the state is 3 with no error, progress reads 100, and the
                // remaining amount has dropped from 60 to 58.
                t.OnTranslateStart();
                Assert.Equal(0, t.GetLastError());
                Assert.Equal(3, t.GetTranslateState());
                Assert.Equal(100.0, t.GetProgressValue());
                Assert.Equal(58, t.GetTranslateRemainAmount());
                // ServiceFlags is 1 << 2, which is 4 with bit 2 set, so the query for flag 2 is
                // true.
                Assert.True(t.IsServiceInfoFlags(2, true));

                Assert.False(t.IsPreviousHistory());
                // Applying the pre-text to item 11 writes 2 into Items[2], leaves Items[5] at 0,
                // and starts the history.
                t.OnApplyPreText(0, 11);
                Assert.Equal(2, engine->Items[2]);
                Assert.Equal(0, engine->Items[5]);
                Assert.True(t.IsPreviousHistory());
                // Applying all as comment writes 7 into both slots.
                t.OnAllApplyAsComment();
                Assert.Equal(7, engine->Items[2]);
                Assert.Equal(7, engine->Items[5]);
                Assert.True(t.IsOnlyHaveMainTextTranslationItems());
                // Only part 0 is marked valid, so only part 0 can be translated.
                t.SetValidData(0, true);
                Assert.True(t.CanTranslation(0));
                Assert.False(t.CanTranslation(1));

                // The reserved action 5 runs only when OnTranslateAction is called, and it then
                // shows as LastCommand.
                t.OnReserveAction(5);
                t.OnTranslateAction();
                Assert.Equal(5, engine->LastCommand);
                t.SetApplyDefaultFormat(true);
                Assert.True(engine->ApplyDefaultFormat);

                // Reset returns the state to 0, clears the item slots and drops the history.
                t.OnTranslateReset();
                Assert.Equal(0, t.GetTranslateState());
                Assert.Equal(0, engine->Items[2]);
                Assert.False(t.IsPreviousHistory());
            }
        }

        [Fact]
        public void TranslationReportsWhatStopsIt()
        {
            using (var word = new Word())
            {
                var t = new HwordTranslateManagerProxy(word.Frame);
                // The only item is in part 1, with id 5.
                HwordEngine.AddTranslationItem(word.Native, 1, 5);
                t.SetDocumentLanguageCode(1042);
                t.SetTranslateLanguageCode(1042);
                // The same language as source and target stops the run with error 4.
                t.OnTranslateStart();
                Assert.Equal(4, t.GetLastError());

                t.SetTranslateLanguageCode(1033);
                // With the target changed the run still stops, now with error 1, and the state
                // stays 0.
                t.OnTranslateStart();
                Assert.Equal(1, t.GetLastError());
                Assert.Equal(0, t.GetTranslateState());

                // Item 6 was never added, so applying a copy to it sets error 3 and records no
                // history.
                t.OnApplyCopy(1, 6);
                Assert.Equal(3, t.GetLastError());
                Assert.False(t.IsPreviousHistory());
                // The previous test answered true with items only in part 0; here the only item is
                // in part 1.
                Assert.False(t.IsOnlyHaveMainTextTranslationItems());

                t.OnTranslateReset();
                // After reset the error is 0; querying an unset flag with false leaves it at 0,
                // while querying with true sets error 2.
                Assert.False(t.IsServiceInfoFlags(3, false));
                Assert.Equal(0, t.GetLastError());
                Assert.False(t.IsServiceInfoFlags(3, true));
                Assert.Equal(2, t.GetLastError());
            }
        }

        [Fact]
        public void SpellingSkipsAddsToTheDictionaryAndReportsState()
        {
            using (var word = new Word())
            {
                // Three errors with four suggestions are set on the frame before the helper is
                // made, and the helper starts in state 1.
                HwordEngine.SetSpellingErrors(word.Native, 3, 4);
                var spelling = new HwordSpellingHelper(word.Frame);
                Assert.Equal(1, spelling.GetCurState());
                Assert.True(spelling.IsErrorHelp());
                Assert.Equal(4, spelling.GetSuggestionCount());
                Assert.Equal(1, spelling.GetErrorDepthType());

                Assert.True(spelling.OnSkip(false));
                Assert.Equal(1, spelling.GetHelpInfo());
                Assert.True(spelling.OnSkipAll());
                // Adding to the dictionary is refused in state 1 and accepted after
                // SetCurState(2); it then leaves state 0 with no error help and no suggestions.
                Assert.False(spelling.OnInsertDic());
                spelling.SetCurState(2);
                Assert.True(spelling.OnInsertDic());
                Assert.Equal(0, spelling.GetCurState());
                Assert.False(spelling.IsErrorHelp());
                Assert.Equal(0, spelling.GetSuggestionCount());

                // InitErrorState returns to state 1; after one more skip and disposal, the frame
                // holds 2 of the 3 errors it started with.
                spelling.InitErrorState();
                Assert.Equal(1, spelling.GetCurState());
                spelling.OnSkip(false);
                spelling.Dispose();
                Assert.Equal(2, word.Native->SpellingErrors);
            }
        }

        [Fact]
        public void SpellingOfACleanDocumentHasNothingToDo()
        {
            using (var word = new Word())
            using (var spelling = new HwordSpellingHelper(word.Frame))
            {
                // With no errors the helper starts in state 0, and even state 2 does not allow
                // adding to the dictionary.
                Assert.Equal(0, spelling.GetCurState());
                Assert.False(spelling.IsErrorHelp());
                spelling.SetCurState(2);
                Assert.False(spelling.OnInsertDic());
                Assert.Equal(0, spelling.GetSuggestionCount());
            }
        }

        [Fact]
        public void UIImagesAreDrawnOnceUntilCleaned()
        {
            using (var word = new Word())
            {
                var images = new HwordUIImageManager(word.Frame);
                // The first query for a key answers true and repeats answer false; item 2 is a new
                // key, and type 3 then counts 2 preset items.
                Assert.True(images.IsResetOwnerDraw(3, 0, 1, 500));
                Assert.False(images.IsResetOwnerDraw(3, 0, 1, 500));
                Assert.True(images.IsResetOwnerDraw(3, 0, 2, 500));
                Assert.Equal(2, images.GetPresetItemCount(3));
                Assert.Equal(0, images.GetPresetItemCount(4));
                // Clean forgets the drawn keys, so the count drops to 0 and the first key answers
                // true again.
                images.Clean();
                Assert.Equal(0, images.GetPresetItemCount(3));
                Assert.True(images.IsResetOwnerDraw(3, 0, 1, 500));
            }
        }

        [Fact]
        public void TemplateManagersLoadTheDownloadFolder()
        {
            // A fresh uniquely named temp folder keeps each run's files apart; the finally block
            // clears the engine's folder setting and deletes the folder.
            string folder = Path.Combine(Path.GetTempPath(), "hword-templates-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                HwordEngine.SetTemplateFolder(folder);
                using (var empty = new CHwordFileTemplateMgr())
                {
                    // An empty folder loads nothing and reports false.
                    Assert.False(empty.LoadDownloadContents());
                    Assert.Equal(0, empty.GetItemCount());
                }

                File.WriteAllText(Path.Combine(folder, "letter.hwdt"), "");
                File.WriteAllText(Path.Combine(folder, "a-report-with-a-long-name.hwdt"), "");
                using (var files = new CHwordFileTemplateMgr())
                using (var draws = new CHwordDrawTemplateMgr())
                {
                    Assert.True(files.LoadDownloadContents());
                    // Loading the same folder twice still counts 2 items, so a repeat load does
                    // not add duplicates.
                    Assert.True(files.LoadDownloadContents());
                    Assert.Equal(2, files.GetItemCount());
                    Assert.True(draws.LoadDownloadContents());
                }

                // A folder that does not exist makes the load fail.
                HwordEngine.SetTemplateFolder(Path.Combine(folder, "missing"));
                using (var files = new CHwordFileTemplateMgr())
                    Assert.False(files.LoadDownloadContents());
            }
            finally
            {
                HwordEngine.SetTemplateFolder(null);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void RulerPreviewAndTaskViewWorkOnTheirEngineViews()
        {
            using (var word = new Word())
            {
                IHwordDocument* doc = HwordEngine.OpenDocument(word.Native, "a.hwdt");
                HwordDocProxy docProxy = HwordDocumentManagerProxy.GetInst().GetDocumentProxy(doc);

                using (var preview = new HwordPreviewProxy(word.Frame, docProxy))
                {
                    // The native app view stores the document's address as an int; the preview has
                    // a native view, no app preview, and no scrolling on bar 1.
                    Assert.True(preview.GetNativeAppView()->Document == (int)doc);
                    Assert.True(preview.GetNativeView() != null);
                    Assert.True(preview.GetNativeAppPreview() == null);
                    Assert.False(preview.IsSupportScroll(1));

                    var ruler = new CHwordRulerProxy(word.Frame);
                    // With a zero parent handle InitNativeRuler returns zero; with a parent it
                    // returns an HWND__ that records alive 1, style 2 and the parent, and
                    // disposing the ruler sets alive to 0.
                    Assert.Equal(IntPtr.Zero, ruler.InitNativeRuler(preview, 2, IntPtr.Zero, 100, 20));
                    IntPtr hwnd = ruler.InitNativeRuler(preview, 2, new IntPtr(0x400), 100, 20);
                    var window = (HWND__*)hwnd;
                    Assert.Equal(1, window->Alive);
                    Assert.Equal(2, window->Style);
                    Assert.Equal(0x400, window->Parent);
                    ruler.Dispose();
                    Assert.Equal(0, window->Alive);
                }

                var task = new HwordTaskViewProxy(word.Frame, docProxy);
                var site = new ViewSite { Scroll = new ScrollInfo { nPos = 4 } };
                task.SetSite(site);
                Assert.True(task.GetNativeAppView()->ViewSite == (int)task.GetViewSite());
                // Scroll info read through the task view's native view site comes from the
                // ViewSite bound just above, so nPos is 4.
                Assert.Equal(4, HwordEngine.GetScrollInfo((HwordViewSiteProxy*)task.GetViewSite(), 1).nPos);
                Assert.Equal(Hword.ScrollCode.PageDown, task.ToScrollCode(3));
                // Code 3 maps to PageDown, and 99 maps to LineDown.
                Assert.Equal(Hword.ScrollCode.LineDown, task.ToScrollCode(99));
                // task is disposed by hand so the test can then check that its view site and
                // native app view are both gone.
                task.Dispose();
                Assert.True(task.GetViewSite() == null);
                Assert.True(task.GetNativeAppView() == null);

                // The document proxy is removed from the manager before the engine closes the
                // document, in the same order as the app test.
                HwordDocumentManagerProxy.GetInst().RemoveDocument(docProxy);
                HwordEngine.CloseDocument(doc);
            }
        }
    }
}
