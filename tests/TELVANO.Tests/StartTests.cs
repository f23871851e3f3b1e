/*
 * Starts the built executable under mono with HOME set to a new temporary directory. It then waits
 * up to 60 seconds for a non-empty Desktop shortcut and checks that the shortcut targets that
 * executable. The process is killed afterwards even if the check fails.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace TELVANO.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartWritesDesktopShortcutToTheExecutable()
        {
            string home = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(home);
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TELVANO.exe");
            var info = new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
            info.EnvironmentVariables["HOME"] = home;
            var app = Process.Start(info);
            app.OutputDataReceived += (s, e) => { };
            // The output is redirected and drained by an empty handler, so the child process never
            // blocks on a full pipe.
            app.BeginOutputReadLine();
            try
            {
                string shortcut = Path.Combine(home, "Desktop", "SYVOLIA.lnk");
                Ui.WaitFor(() => File.Exists(shortcut) && new FileInfo(shortcut).Length > 0, "SYVOLIA.lnk", 60);
                Assert.Contains("TargetPath=" + exe, File.ReadAllText(shortcut));
            }
            finally
            {
                Process.GetProcessById(app.Id).Kill();
            }
        }
    }
}
