/*
 * Runs one Form1, shared by every test, on a background STA thread with its own message loop; it
 * is created the first time Form is read. Run marshals calls onto that thread. Reset kills the
 * processes started for the previous test, clears the shared node list and applies new settings.
 * StartListed launches those processes, and WaitFor polls for results.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using TELVANO;
using Xunit;

// 各测试共用 Node.existingNodes、设置和同一个 Form1，不能并行
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TELVANO.Tests
{
    /// <summary>
    /// 像 Program 一样在自己的界面线程上运行一个 Form1（Load 时开始监控进程），供所有测试共用。
    /// </summary>
    static class Ui
    {
        /// <summary>
        /// The form is created only once. The first caller blocks until Shown fires, and the test
        /// fails if that takes more than 30 seconds.
        /// </summary>
        private static readonly Lazy<Form1> form = new Lazy<Form1>(() =>
        {
            Form1 f = null;
            var loaded = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                f = new Form1();
                f.Shown += (s, e) => loaded.Set();
                Application.Run(f);
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(loaded.Wait(30000), "Form1 未能打开");
            return f;
        });

        private static readonly List<Process> started = new List<Process>();

        public static Form1 Form => form.Value;

        /// <summary>
        /// Invoke runs func synchronously on the form's thread and returns an object, which is why
        /// the result is cast.
        /// </summary>
        public static T Run<T>(Func<T> func) => (T)Form.Invoke(func);

        [DllImport("nfapi2.dll")]
        public static extern bool DelteProxy(int pid);

        /// <summary>结束上个测试启动的进程，清空节点，换上本测试的设置。</summary>
        public static void Reset(int proxyMode, int winNumber, params string[] nodes)
        {
            // Kill throws InvalidOperationException for a process that has already exited, and
            // that exception is ignored here.
            foreach (var p in started) { try { p.Kill(); } catch (InvalidOperationException) { } }
            started.Clear();
            lock (Node._lock) Node.existingNodes.Clear();
            var settings = Properties.Settings.Default;
            settings.ProxyMode = proxyMode;
            settings.win_number = winNumber;
            settings.DisableLocal = false;
            settings.Apiautoadd = false;
            // The nodes are joined with newlines and added on the UI thread. The returned 0 only
            // lets the generic Run carry an action.
            Run(() => { ProcessMonitor.PM_AddSk5ToListAndNode(string.Join("\n", nodes), Form); return 0; });
        }

        /// <summary>
        /// 启动一个名为 VBoxHeadless（在默认进程名列表中）的 bash，执行 script；标准输入不关闭，脚本里的 read 会一直等。
        /// </summary>
        public static Process StartListed(string script, string args = "")
        {
            string exe = Path.Combine(Path.GetTempPath(), "telvano-tests", "VBoxHeadless");
            // The bash copy is made once and reused by later calls.
            if (!File.Exists(exe))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(exe));
                File.Copy("/bin/bash", exe);
            }
            var p = Process.Start(new ProcessStartInfo(exe, "-c '" + script + "' " + args) { UseShellExecute = false, RedirectStandardInput = true });
            started.Add(p);
            return p;
        }

        public static Node NodeOf(int pid)
        {
            // Returns null when no node's pid list contains this pid.
            lock (Node._lock) return Node.existingNodes.FirstOrDefault(n => n.pid != null && n.pid.Contains(pid));
        }

        public static string Cell(ListView listView, int row, int column) => Run(() => listView.Items[row].SubItems[column].Text);

        public static bool AlertShown(string message) => Run(() => Application.OpenForms.OfType<AlertForm>().Any(f => f.Text == message));

        public static void WaitFor(Func<bool> condition, string what, int seconds = 15)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                // The condition is checked every 100 ms. A condition that is already true returns
                // at once; otherwise the test fails once the given seconds have passed.
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "等待超时: " + what);
                Thread.Sleep(100);
            }
        }
    }
}
