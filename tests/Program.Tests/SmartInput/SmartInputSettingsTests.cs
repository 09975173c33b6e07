/*
 * Runs ConfigData's getters and setters against the current user's registry key. The key is
 * deleted before and after each test, so every test starts from the defaults. Save-folder tests
 * use a unique temporary path, which Dispose removes only if a test created it.
 */
using System;
using System.IO;
using Microsoft.Win32;
using SmartInput;
using Xunit;

namespace Program.Tests.SmartInput
{
    // The settings dialog reads and writes ConfigData; the receiving and the list read the save folder from it.
    public class SmartInputSettingsTests : IDisposable
    {
        // spelt as ConfigData spells it: Windows folds the doubled separators, Mono keeps such keys apart
        private const string Key = @"Software\\Hnc\\SmartInput\\11.0";
        /// <summary>
        /// The folder is not created here, so the save-folder test can check that SetSavePath
        /// creates it.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "si-settings-" + Guid.NewGuid().ToString("N"));

        public SmartInputSettingsTests()
        {
            Registry.CurrentUser.DeleteSubKeyTree(Key, false);
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(Key, false);
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        [Fact]
        public void SettingsRoundTripThroughTheRegistryWithTheirDefaultsFirst()
        {
            Assert.True(ConfigData.GetSaveNotification());
            Assert.True(ConfigData.GetStartWithTrayIcon());
            Assert.False(ConfigData.GetExitWhenClose());
            // With nothing stored, the window position is null rather than an empty array.
            Assert.Null(ConfigData.GetWindowPos());

            ConfigData.SetSaveNotification(false);
            ConfigData.SetStartWithTrayIcon(false);
            ConfigData.SetExitWhenClose(true);
            // Three values, one with a fraction, must come back exactly equal and in order.
            ConfigData.SetWindowPos(new double[] { 812.5, 490, 2 });

            Assert.False(ConfigData.GetSaveNotification());
            Assert.False(ConfigData.GetStartWithTrayIcon());
            Assert.True(ConfigData.GetExitWhenClose());
            Assert.Equal(new double[] { 812.5, 490, 2 }, ConfigData.GetWindowPos());
        }

        [Fact]
        public void AChosenSaveFolderIsCreatedAndGivenBackReadyToTakeAFileName()
        {
            // SetSavePath returns the path as given, without a trailing separator.
            Assert.Equal(folder, ConfigData.SetSavePath(folder));

            string path = ConfigData.GetSavePath();

            // GetSavePath adds the separator, so a file name can be appended directly.
            Assert.Equal(folder + Path.DirectorySeparatorChar, path);
            Assert.True(Directory.Exists(folder));
        }

        [Fact]
        public void AnEmptySaveFolderLeavesTheStoredOneInPlace()
        {
            ConfigData.SetSavePath(folder);
            // Empty and null are both ignored, so the folder stored earlier is still returned.
            ConfigData.SetSavePath("");
            ConfigData.SetSavePath(null);

            Assert.Equal(folder + Path.DirectorySeparatorChar, ConfigData.GetSavePath());
        }
    }
}
