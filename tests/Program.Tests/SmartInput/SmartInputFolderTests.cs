using System;
using System.IO;
using Microsoft.Win32;
using SmartInput;
using Xunit;

namespace Program.Tests.SmartInput
{
    // The default save folder lies under the user's application data (here a temporary one); the exit path
    // (BluetoothControl.Dispose) clears the agent's .bin files left in it. The folder exists beforehand: on its
    // first creation the program gives the user full control of it through File.SetAccessControl, which Mono does not support.
    public class SmartInputFolderTests : IDisposable
    {
        // spelt as ConfigData spells it: Windows folds the doubled separators, Mono keeps such keys apart
        private const string Key = @"Software\\Hnc\\SmartInput\\11.0";
        private readonly string appData = Path.Combine(Path.GetTempPath(), "si-appdata-" + Guid.NewGuid().ToString("N"));
        private readonly string oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public SmartInputFolderTests()
        {
            Directory.CreateDirectory(appData);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appData);
            Directory.CreateDirectory(DefaultFolder);
            Registry.CurrentUser.DeleteSubKeyTree(Key, false);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfigHome);
            Registry.CurrentUser.DeleteSubKeyTree(Key, false);
            Directory.Delete(appData, true);
        }

        private string DefaultFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Fabrikam", "SmartInput") + Path.DirectorySeparatorChar; }
        }

        [Fact]
        public void WithNoFolderChosenTheDefaultFolderIsUsedAndStoredOnceSettingsExist()
        {
            Assert.StartsWith(appData, DefaultFolder);

            Assert.Equal(DefaultFolder, ConfigData.GetSavePath());
            Assert.Null(Registry.CurrentUser.OpenSubKey(Key));

            ConfigData.SetExitWhenClose(true);
            Assert.Equal(DefaultFolder, ConfigData.GetSavePath());
            using (var key = Registry.CurrentUser.OpenSubKey(Key))
                Assert.Equal(DefaultFolder, key.GetValue("SavePath"));
        }

        [Fact]
        public void TheExitCleanUpDeletesOnlyTheBinFilesOfTheDefaultFolder()
        {
            string folder = Utility.getDefaultFolder();
            File.WriteAllText(folder + "photo.jpg.bin", "partial");
            File.WriteAllText(folder + "memo.bin", "partial");
            File.WriteAllText(folder + "memo.txt", "kept");

            Utility.DeleteBinFile();

            Assert.Equal(new[] { folder + "memo.txt" }, Directory.GetFiles(folder));
        }
    }
}
