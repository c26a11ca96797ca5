using iWatermarkProWinApp.Models;
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Xunit;
using Settings = iWatermarkProWinApp.Properties.iWatermarkProWinApp;

namespace iWatermarkPro.Tests
{
    /// <summary>
    /// A settings-backed rule of the rename panel, through the model the program binds to.
    /// </summary>
    [Collection("Settings")]
    public class FoundationsTests : IDisposable
    {
        private static string _home;
        private readonly int _savedCounterStart = Settings.Default.CounterStart;

        /// <summary>
        /// Settings.Save() writes user.config under the user's local data folder, which must exist,
        /// and the settings fix that path on first use; so, before any test runs, the user folders
        /// of the whole test run are made in a temporary folder.
        /// </summary>
        [ModuleInitializer]
        internal static void KeepUserFilesInTemporaryFolder()
        {
            _home = Path.Combine(Path.GetTempPath(), "iWatermarkProTestsHome" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("HOME", _home);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateDirectory(Path.Combine(_home, ".local", "share")).FullName);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateDirectory(Path.Combine(_home, ".config")).FullName);
        }

        public void Dispose()
        {
            Settings.Default.CounterStart = _savedCounterStart;
        }

        [Fact]
        public void CounterStartIsSavedWithinItsRangeAndFlaggedButNotSavedOutsideIt()
        {
            var rename = new RenameModel();

            rename.CounterText = 25;
            string userConfig = Directory.GetFiles(_home, "user.config", SearchOption.AllDirectories).Single();
            string savedValue = XDocument.Load(userConfig).Descendants("setting")
                .Single(setting => (string)setting.Attribute("name") == "CounterStart").Element("value").Value;
            Assert.Equal(string.Empty, rename["CounterText"]);
            Assert.Equal("25", savedValue);

            rename.CounterText = 0;
            Assert.Equal("Must be between 1 to 9999999", rename["CounterText"]);
            Assert.Equal(25, Settings.Default.CounterStart);
        }
    }
}
