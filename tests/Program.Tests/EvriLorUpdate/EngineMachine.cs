using System;
using System.IO;
using EvriLor.UpdateExample;
using Xunit;

namespace Program.Tests.EvriLorUpdate
{
    // One sandbox machine and one stand-in update server for all the engine's tests (the engine keeps static state).
    public class EngineMachine : IDisposable
    {
        public const string Product = "TalretecUtils_2020";
        public readonly Sandbox Box;

        public EngineMachine()
        {
            Box = new Sandbox(Path.Combine(Path.GetTempPath(), "evrilor-update-tests-" + Guid.NewGuid().ToString("N").Substring(0, 8)));
            Box.StartServer();
        }

        public static Part Viewer(string delta, string text)
        {
            Part part = new Part { Name = "Viewer", Title = "Document viewer", Delta = delta };
            part.Files["Bin\\viewer.txt"] = text;
            return part;
        }

        public static Part Fonts(string delta, string text)
        {
            // Show = false: the part is updated along with the others but not listed on the page.
            Part part = new Part { Name = "Fonts", Title = "Fonts", Delta = delta, Show = false };
            part.Files["Fonts\\fonts.txt"] = text;
            return part;
        }

        // installed 1;5, the server holds 1;6 under key6
        public void InstallAndPublish()
        {
            Box.Reset();
            Box.Install(Product, "Utils", "1", "5", Viewer("5", "viewer 5"), Fonts("5", "fonts 5"));
            Part viewer = Viewer("6", "viewer 6");
            viewer.Files["Bin\\viewer.dat"] = "new file";
            Box.Publish(Product, "Utils", "1", "6", "key6", viewer, Fonts("6", "fonts 6"));
        }

        public string ServerFile(string name)
        {
            // The server keeps the cabinets of version 1;6 under files/delta/<product>/1_6 in its
            // data folder.
            return Path.Combine(Box.Data, "files", "delta", Product, "1_6", name);
        }

        public void Dispose()
        {
            Box.Reset();
            Box.Dispose();
            Directory.Delete(Box.Root, true);
        }
    }

    [CollectionDefinition("EvriLorUpdate")]
    public class EngineCollection : ICollectionFixture<EngineMachine>
    {
    }
}
