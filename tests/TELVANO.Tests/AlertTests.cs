/*
 * Checks that a warning raised from a worker thread appears, then closes by itself between 2.5 and
 * 6 seconds after the call started.
 */
using System.Diagnostics;
using System.Threading.Tasks;
using Xunit;

namespace TELVANO.Tests
{
    public class AlertTests
    {
        [Fact]
        public async Task WarningFromWorkerThreadShowsForItsSeconds()
        {
            var form = Ui.Form;
            var watch = Stopwatch.StartNew();
            await Task.Run(() => SK5Process.alert("测试提示"));
            Assert.True(Ui.AlertShown("测试提示"));
            Ui.WaitFor(() => !Ui.AlertShown("测试提示"), "提示关闭", 10);
            Assert.InRange(watch.Elapsed.TotalSeconds, 2.5, 6);
        }
    }
}
