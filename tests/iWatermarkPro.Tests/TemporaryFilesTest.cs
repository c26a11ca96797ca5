using System;
using System.Collections.Generic;
using System.IO;
using Settings = iWatermarkProWinApp.Properties.iWatermarkProWinApp;

namespace iWatermarkPro.Tests
{
    /// <summary>
    /// Base of the tests that write files, into a temporary folder removed afterwards, and change
    /// settings in memory through Set, put back afterwards.
    /// </summary>
    public abstract class TemporaryFilesTest : IDisposable
    {
        protected readonly string _folder;
        private readonly Dictionary<string, object> _savedSettings = new Dictionary<string, object>();

        protected TemporaryFilesTest()
        {
            _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), GetType().Name + Guid.NewGuid().ToString("N"))).FullName;
        }

        public void Dispose()
        {
            foreach (var setting in _savedSettings)
                Settings.Default[setting.Key] = setting.Value;
            Directory.Delete(_folder, true);
        }

        protected void Set(string name, object value)
        {
            if (!_savedSettings.ContainsKey(name))
                _savedSettings[name] = Settings.Default[name];
            Settings.Default[name] = value;
        }
    }
}
