/*
 * Round-trips the ValsaTia models through JsonConverter. A request string is parsed into a typed
 * Message, answered by filling its datas, serialized again, and the result parsed as untyped data
 * to check names and values. Nested objects come back as Dictionary<string, object> and arrays as
 * IList.
 */
using System.Collections;
using System.Collections.Generic;
using ValsaTia.Models.Js;
using ValsaTia.Util;
using Xunit;

namespace Program.Tests.ValsaTia
{
    public class JsonConverterTests
    {
        [Fact]
        public void ARequestOfThePageComesBackWithItsAnswer()
        {
            // pos is not read here, yet it appears in the reply, so Message carries it through the
            // round trip.
            Message msg = JsonConverter.Object<Message>("{\"id\":103,\"args\":[\"Book1\",\"Module1\"],\"pos\":7}");
            Assert.Equal(103, msg.id);
            Assert.Equal(new[] { "Book1", "Module1" }, msg.args);

            msg.datas = new SourceObject
            {
                code = "Sub Hello()\r\n    MsgBox \"\\\"Hi\"\r\nEnd Sub",
                funcs = new[] { new FunctionItem { name = "Hello", isSub = true, isPublic = true } }
            };
            Dictionary<string, object> reply = JsonConverter.Dictionary(JsonConverter.String(msg));
            // Assert.Equal compares boxed objects here, so the parsed number must be a boxed int,
            // not a long or double.
            Assert.Equal(7, reply["pos"]);
            Assert.Equal(103, reply["id"]);
            var datas = (Dictionary<string, object>)reply["datas"];
            Assert.Equal("Sub Hello()\r\n    MsgBox \"\\\"Hi\"\r\nEnd Sub", datas["code"]);
            var func = (Dictionary<string, object>)((IList)datas["funcs"])[0];
            Assert.Equal("Hello", func["name"]);
            // Boolean members come back as boxed bool values.
            Assert.Equal(true, func["isSub"]);
        }

        [Fact]
        public void TheAnswersKeepTheNamesThePageReads()
        {
            var macros = new MacroList { macroList = new[] { new MacroItem { book = "Book1", module = "Module1", macro = "Hello" } } };
            var item = (Dictionary<string, object>)((IList)JsonConverter.Dictionary(JsonConverter.String(macros))["macroList"])[0];
            Assert.Equal("Book1", item["book"]);
            Assert.Equal("Module1", item["module"]);
            Assert.Equal("Hello", item["macro"]);

            var info = new AppInfo
            {
                appName = "App",
                folderName = new[] { "Modules" },
                nodes = new[] { new Node { name = "Book1", nodes = new[] { new Node { name = "Module1", folder = 0 } } } }
            };
            // Node holds nested Node arrays, and the second level serializes the same way as the
            // first.
            var project = (Dictionary<string, object>)((IList)JsonConverter.Dictionary(JsonConverter.String(info))["nodes"])[0];
            var module = (Dictionary<string, object>)((IList)project["nodes"])[0];
            Assert.Equal("Book1", project["name"]);
            Assert.Equal("Module1", module["name"]);
            // A folder of zero is still written out, not dropped as a default value.
            Assert.Equal(0, module["folder"]);

            var property = new Property
            {
                className = "Module",
                name = "Module1",
                properties = new Dictionary<string, object> { { "Name", new PropertyItem { category = "Misc", type = "string", value = "Module1" } } }
            };
            var items = (Dictionary<string, object>)JsonConverter.Dictionary(JsonConverter.String(property))["properties"];
            // A Dictionary member becomes a JSON object keyed by its entries, and each
            // PropertyItem value becomes a nested dictionary.
            Assert.Equal("Module1", ((Dictionary<string, object>)items["Name"])["value"]);
        }
    }
}
