/*
 * Checks the embedded page files and locale tables read through Properties.Resources. The index
 * refers to the app script, manifest and app define vbaideLoadChunks, lib calls
 * external.receiveMessage, and the app loads chunks 0 to 17. A name outside that set returns null.
 */
using System.Collections.Generic;
using System.Text;
using ValsaTia.Util;
using Xunit;
using Resources = ValsaTia.Properties.Resources;

namespace Program.Tests.ValsaTia
{
    // The files IDESchemeHandlerFactory serves by page path, and the tables initializeIDE reads, as Properties.Resources gives
    // them. The factory itself does not load under Mono: it is built on IDEPresentation, whose window field is a WPF type.
    public class ResourceTablesTests
    {
        [Fact]
        public void EachPagePathHasItsOwnFile()
        {
            Assert.Contains("/static/js/app-1.0.0.js", Resources.index);
            Assert.Contains("vbaideLoadChunks", Resources.manifest_1_0_0);
            Assert.Contains("external.receiveMessage", Resources.lib_1_0_0);
            // The app loads 18 chunks, which matches the array below and why app_18_1_0_0 is
            // absent.
            Assert.Contains("vbaideLoadChunks(18)", Resources.app_1_0_0);
            Assert.NotEmpty(Resources.app_1_0_0_css);
            string[] chunks =
            {
                Resources.app_0_1_0_0, Resources.app_1_1_0_0, Resources.app_2_1_0_0, Resources.app_3_1_0_0, Resources.app_4_1_0_0,
                Resources.app_5_1_0_0, Resources.app_6_1_0_0, Resources.app_7_1_0_0, Resources.app_8_1_0_0, Resources.app_9_1_0_0,
                Resources.app_10_1_0_0, Resources.app_11_1_0_0, Resources.app_12_1_0_0, Resources.app_13_1_0_0, Resources.app_14_1_0_0,
                Resources.app_15_1_0_0, Resources.app_16_1_0_0, Resources.app_17_1_0_0
            };
            // Each chunk must declare its own index, so swapped or misnamed resources fail at that
            // index.
            for (int n = 0; n < chunks.Length; n++)
                Assert.Contains("vbaideChunk(" + n + ",", chunks[n]);
        }

        [Fact]
        public void AnUnknownNameGivesNoResource()
        {
            Assert.Null(Resources.ResourceManager.GetObject("app_18_1_0_0"));
            // Resource names use underscores, so the served file name "index.html" is not a key.
            Assert.Null(Resources.ResourceManager.GetString("index.html"));
        }

        [Fact]
        public void EachLocaleTableGivesTheEditorTitle()
        {
            // Every listed locale must have a non-empty editor title. The language code is passed
            // as the assertion message so a failure names it.
            foreach (string lang in new[] { "jp", "zh_cn", "zh_tw", "en", "ru", "vi", "ko" })
            {
                // Locale tables are stored as byte arrays and decoded as UTF-8 before being parsed
                // as JSON.
                Dictionary<string, object> locale = JsonConverter.Dictionary(Encoding.UTF8.GetString((byte[])Resources.ResourceManager.GetObject(lang)));
                var title = (Dictionary<string, object>)locale["ID_VBAIDE"];
                Assert.False(string.IsNullOrEmpty((string)title["text"]), lang);
            }
        }
    }
}
