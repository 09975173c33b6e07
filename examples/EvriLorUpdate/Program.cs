// Runs EvriLor's update engine the way its update page does, without the window, against the stand-in update server:
// notices, check, research, update; then a run stopped half way and rolled back.
using System;
using System.Collections.Generic;
using System.IO;
using EvriLor.Update;
using EvriLor.Update.UpdateControl;

namespace EvriLor.UpdateExample
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // A new folder under temp, named with the first eight hex digits of a fresh GUID, so
            // runs share no files; the last step deletes it.
            string root = Path.Combine(Path.GetTempPath(), "evrilor-update-example-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            using (Sandbox box = new Sandbox(root))
            {
                // StartServer returns the port the server listens on.
                int port = box.StartServer();
                Console.WriteLine("stand-in update server on 127.0.0.1:{0}, machine in {1}", port, root);

                // The installed machine is at version 1, delta 5, with Viewer shown in lists and
                // Fonts hidden.
                Part viewer = new Part { Name = "Viewer", Title = "Document viewer", Delta = "5" };
                viewer.Files["Bin\\viewer.txt"] = "viewer 1.0.5";
                Part fonts = new Part { Name = "Fonts", Title = "Fonts", Delta = "5", Show = false };
                fonts.Files["Fonts\\fonts.txt"] = "fonts 1.0.5";
                box.Install("TalretecUtils_2020", "Talretec Utils 2020", "1", "5", viewer, fonts);

                // Delta 6 changes Viewer's text, adds a data file and changes Fonts too.
                Part newViewer = new Part { Name = "Viewer", Title = "Document viewer", Delta = "6" };
                newViewer.Files["Bin\\viewer.txt"] = "viewer 1.0.6";
                newViewer.Files["Bin\\viewer.dat"] = "new data";
                Part newFonts = new Part { Name = "Fonts", Title = "Fonts", Delta = "6", Show = false };
                newFonts.Files["Fonts\\fonts.txt"] = "fonts 1.0.6";
                box.Publish("TalretecUtils_2020", "Talretec Utils 2020", "1", "6", "k3y-2020", newViewer, newFonts);
                // Three notice lines, each holding a url, a file name and a number separated by
                // semicolons.
                File.WriteAllText(Path.Combine(box.Data, "notices.txt"),
                    "FrontNotice=http://127.0.0.1/notice/front.html;front.html;10\nSelectNotice=http://127.0.0.1/notice/select.html;select.html;10\nEndNotice=http://127.0.0.1/notice/end.html;end.html;10\n");

                // The same call order as the page: Init, protocol and notices, check, research,
                // update.
                UpdatePage.Init();
                Console.WriteLine("protocol: {0}", UpdatePage.GetADUri());
                Console.WriteLine("front notice: {0}", UpdatePage.m_updateServer.GetInformation().GetFrontNoticeUrl());
                Console.WriteLine("check: {0}, latest known: {1}", UpdatePage.IsLate(), string.Join(", ", UpdatePage.m_updateServer.GetOldProductList().ToArray()));

                List<string> shown = new List<string>();
                Console.WriteLine("research: {0}", UpdatePage.UpdateCheck(shown));
                foreach (string line in shown)
                    Console.WriteLine("  list: {0}", line);

                // After the update the files should read 1.0.6 and the registry should hold delta
                // 6; reports.txt shows what the engine sent back to the server.
                Console.WriteLine("update: {0}", UpdatePage.DoUpdate());
                Console.WriteLine("  Bin/viewer.txt = {0}, Fonts/fonts.txt = {1}", box.ReadInstalled("Bin\\viewer.txt"), box.ReadInstalled("Fonts\\fonts.txt"));
                Console.WriteLine("  registry: product {0};{1}, Viewer {2};{3}", Sandbox.RegValue("TalretecUtils_2020", "Project"), Sandbox.RegValue("TalretecUtils_2020", "Delta"),
                    Sandbox.RegValue("TalretecUtils_2020\\Viewer", "Project"), Sandbox.RegValue("TalretecUtils_2020\\Viewer", "Delta"));
                Console.WriteLine("  server reports: {0}", File.ReadAllText(Path.Combine(box.Data, "reports.txt")).Trim());

                // a newer delta, stopped by the user after the first component is applied: the page rolls it back
                newViewer.Delta = "7";
                newViewer.Files["Bin\\viewer.txt"] = "viewer 1.0.7";
                newFonts.Delta = "7";
                box.Publish("TalretecUtils_2020", "Talretec Utils 2020", "1", "7", "k3y-2021", newViewer, newFonts);
                // Keeps only the second line of products.txt for the next run.
                File.WriteAllText(Path.Combine(box.Data, "products.txt"), File.ReadAllLines(Path.Combine(box.Data, "products.txt"))[1] + "\n");
                // A second Init builds a new engine for the second run.
                UpdatePage.Init();
                UpdatePage.GetADUri();
                Console.WriteLine("check: {0}", UpdatePage.IsLate());
                Console.WriteLine("research: {0}", UpdatePage.UpdateCheck(new List<string>()));
                // The handler fires on the first apply progress value, which is how the stop
                // reaches the engine while it runs.
                UpdatePage.ApplyProgress = value => UpdatePage.CurrentUpdateStep = UpdatePage.UpdateStepEnum.Abort;
                Console.WriteLine("update stopped: {0}", UpdatePage.DoUpdate());
                Console.WriteLine("  after rollback: Bin/viewer.txt = {0}, Viewer {1}", box.ReadInstalled("Bin\\viewer.txt"), Sandbox.RegValue("TalretecUtils_2020\\Viewer", "Delta"));

                // Passes only when the rollback restored delta 6: viewer.txt reads 1.0.6 again and
                // the product delta is still 6. The exit code is 0 then and 1 otherwise.
                bool ok = box.ReadInstalled("Bin\\viewer.txt") == "viewer 1.0.6" && Sandbox.RegValue("TalretecUtils_2020", "Delta") == "6";
                Console.WriteLine(ok ? "done" : "FAILED");
                Directory.Delete(root, true);
                return ok ? 0 : 1;
            }
        }
    }
}
