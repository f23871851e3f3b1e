/*
 * Checks that the block rule for a program is written once even when its path arrives in quotes,
 * and that turning it off empties the rules file. PATH is prefixed with the stubs folder, and
 * NETSH_RULES names a fresh temporary file that the test reads as the list of rules.
 */
using System;
using System.IO;
using Xunit;

namespace TELVANO.Tests
{
    public class FirewallTests
    {
        [Fact]
        public void RuleIsAddedOnceAndDeleted()
        {
            // Five levels up from the test output folder.
            string stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs"));
            string rules = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".rules");
            Environment.SetEnvironmentVariable("PATH", stubs + ":" + Environment.GetEnvironmentVariable("PATH"));
            Environment.SetEnvironmentVariable("NETSH_RULES", rules);

            SK5Process.UpdateFirewallRulesForProcess("\"/opt/emu/VBoxHeadless.exe\"", true);
            SK5Process.UpdateFirewallRulesForProcess("/opt/emu/VBoxHeadless.exe", true);
            Assert.Equal(new[] { "Block VBoxHeadless.exe\t/opt/emu/VBoxHeadless.exe" }, File.ReadAllLines(rules));

            SK5Process.UpdateFirewallRulesForProcess("/opt/emu/VBoxHeadless.exe", false);
            Assert.Empty(File.ReadAllLines(rules));
        }
    }
}
