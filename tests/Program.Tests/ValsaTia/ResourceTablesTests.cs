using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ValsaTia.Utill;
using Xunit;
using Resources = ValsaTia.Properties.Resources;

namespace Program.Tests.ValsaTia
{
    public class ResourceTablesTests
    {
        private static readonly string[] Chunks =
        {
            Resources.app_0_1_0_0, Resources.app_1_1_0_0, Resources.app_2_1_0_0, Resources.app_3_1_0_0, Resources.app_4_1_0_0,
            Resources.app_5_1_0_0, Resources.app_6_1_0_0, Resources.app_7_1_0_0, Resources.app_8_1_0_0, Resources.app_9_1_0_0,
            Resources.app_10_1_0_0, Resources.app_11_1_0_0, Resources.app_12_1_0_0, Resources.app_13_1_0_0, Resources.app_14_1_0_0,
            Resources.app_15_1_0_0, Resources.app_16_1_0_0, Resources.app_17_1_0_0
        };

        private static string Table(string name)
        {
            return Encoding.UTF8.GetString((byte[])Resources.ResourceManager.GetObject(name));
        }

        [Fact]
        public void EachChunkResourceIsTheChunkOfItsNumber()
        {
            for (int n = 0; n < Chunks.Length; n++)
                Assert.Contains("vbaideChunk(" + n + ",", Chunks[n]);
            Assert.Contains("vbaideLoadChunks(" + Chunks.Length + ")", Resources.app_1_0_0);
        }

        [Fact]
        public void ThePageLinksOnlyFilesThatAreServed()
        {
            var served = new[] { "/static/css/app-1.0.0.css", "/static/js/manifest-1.0.0.js", "/static/js/lib-1.0.0.js", "/static/js/app-1.0.0.js" };
            var links = Regex.Matches(Resources.index, "(?:src|href)=\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value);
            Assert.Equal(served.OrderBy(s => s), links.OrderBy(s => s));
            Assert.Contains("external.receiveMessage", Resources.lib_1_0_0);
            Assert.Contains("window.VBAIDE =", Resources.lib_1_0_0);
            Assert.NotEmpty(Resources.app_1_0_0_css);
        }

        [Fact]
        public void AnUnknownNameGivesNoResource()
        {
            Assert.Null(Resources.ResourceManager.GetObject("app_18_1_0_0"));
            Assert.Null(Resources.ResourceManager.GetString("index.html"));
        }

        [Theory]
        [InlineData("jp")]
        [InlineData("zh_cn")]
        [InlineData("zh_tw")]
        [InlineData("en")]
        [InlineData("ru")]
        [InlineData("vi")]
        [InlineData("ko")]
        public void EachLocaleHasTheEditorTitleAndTheTextsTheTablesName(string lang)
        {
            Dictionary<string, object> locale = JsonConver.Dictionary(Table(lang));
            var title = (Dictionary<string, object>)locale["ID_VBAIDE"];
            Assert.False(string.IsNullOrEmpty((string)title["text"]));
            var ids = Items("menu").Concat(Items("toolbar")).Select(item => (string)item["id"]);
            Assert.All(ids, id => Assert.True(locale.ContainsKey(id), lang + " lacks " + id));
            var english = JsonConver.Dictionary(Table("en")).Keys;
            Assert.Equal(english.OrderBy(k => k), locale.Keys.OrderBy(k => k));
        }

        [Fact]
        public void EveryCommandOfTheTablesIsOneThePageDefines()
        {
            var page = string.Concat(Chunks);
            var commands = Items("menu").Concat(Items("toolbar")).Select(item => (string)item["command"])
                .Concat(JsonConver.Dictionary(Table("shortcuts")).Values.Cast<string>());
            Assert.All(commands, command => Assert.Contains("ide.commands." + command + " =", page));
            var images = JsonConver.Dictionary(Table("res"));
            Assert.All(Items("toolbar"), tool => Assert.True(images.ContainsKey((string)tool["image"])));
        }

        [Fact]
        public void TheSettingAndThemeTablesAreObjects()
        {
            Assert.NotNull(JsonConver.Dictionary(Table("setting")));
            Assert.NotNull(JsonConver.Dictionary(Table("common")));
        }

        private static IEnumerable<Dictionary<string, object>> Items(string table)
        {
            return ((IEnumerable)JsonConver.Object<object>(Table(table))).Cast<Dictionary<string, object>>();
        }
    }
}
