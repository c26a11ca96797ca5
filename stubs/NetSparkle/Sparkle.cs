// Stand-in for NetSparkle's Sparkle update checker (the old NetSparkle namespace). It has no
// update server: it reads no appcast, goes to no network and so finds no update.
using System.Drawing;
using System.Net;
using System.Threading.Tasks;
using NetSparkle.Enums;

namespace NetSparkle.Enums
{
    public enum SecurityMode
    {
        Strict,
        OnlyVerifySoftwareDownloads
    }
}

namespace NetSparkle
{
    public class LogWriter
    {
        public bool PrintDiagnosticToConsole { get; set; }
    }

    public class Sparkle
    {
        public Sparkle(string appcastUrl, Icon applicationIcon, SecurityMode securityMode, string dsaPublicKey)
        {
        }

        public SecurityProtocolType SecurityProtocolType { get; set; }

        public bool RelaunchAfterUpdate { get; set; }

        public bool HideSkipButton { get; set; }

        public LogWriter LogWriter { get; } = new LogWriter();

        /// <summary>Finds no update, so there is nothing to show or install.</summary>
        public Task CheckForUpdatesAtUserRequest()
        {
            return Task.CompletedTask;
        }

        /// <summary>Starts no background checks: there is no update to find.</summary>
        public void StartLoop(bool doInitialCheck)
        {
        }
    }
}
