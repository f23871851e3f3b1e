/*
 * Tracks which programs each proxy node serves and how much traffic they use. A 369 ms polling
 * loop diffs the process list against the previous snapshot. New processes whose names match the
 * configured list, or whose parent already sits on a node, go to AssignToNode and then to
 * SK5Process.ApplyProxy; closed processes go to SK5Process.DeleteProxy. A separate timer sums
 * per-PID counters from nfapi2.dll into each node's data string. Both paths take Node._lock before
 * touching node PID lists, and the static childPids set tells DeleteProxy which PIDs were
 * inherited rather than given their own slot.
 */
using GetLocalIP;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.CodeDom.Compiler;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.Linq;
using System.Management;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;

namespace TELVANO
{
    class ProcessMonitor
    {
        private System.Timers.Timer timer; // 定时器
        /// <summary>
        /// Last snapshot of PID to process name, replaced on every poll so the next poll sees only
        /// the changes.
        /// </summary>
        private Dictionary<int, string> previousProcessIds;

        Form1 form1;

        /// <summary>
        /// Native counter query; this class calls it with type 1 for the download figure and type 0
        /// for the upload figure of a PID.
        /// </summary>
        [DllImport("nfapi2.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern long GetInfo(int pid,int type);
        public ProcessMonitor(Form1 form1)
        {
            this.form1 = form1;
            // Seeding the snapshot here means programs already running at startup are never
            // reported as new and never get a proxy.
            previousProcessIds = new Dictionary<int, string>(GetRunningProcesses());
            // The timer fires on a thread-pool thread every 3369 ms, independent of the polling
            // loop.
            timer = new System.Timers.Timer(3369);
            timer.Elapsed += CheckProcessTraffic; // 定时器触发后执行的方法
            timer.Start();
        }

        // 定时器触发后执行的方法
        private void CheckProcessTraffic(object sender, ElapsedEventArgs e)
        {
            // 使用 _ = 明确表示此调用是异步操作的一部分，并且不需要等待
            _ = Task.Run(() =>
            {
                // Same lock that AssignToNode, ApplyProxy's child path and DeleteProxy hold, so
                // PID lists are not changed mid-sum.
                lock (Node._lock)
                {
                    bool found = false;
                    foreach (var node in Node.existingNodes)
                    {

                        if (node.pid != null)
                        {
                            long downloadTraffic=0;
                            long uploadTraffic= 0;
                            // A node's totals are the sum over every PID it serves, parents and
                            // inherited children alike.
                            foreach (var p in node.pid)
                            {
                                downloadTraffic += GetInfo(p, 1);

                                uploadTraffic += GetInfo(p, 0);
                            }
                            // A node whose PIDs report zero keeps its previous text, and the list
                            // view is only redrawn when at least one node changed.
                            if (downloadTraffic > 0 || uploadTraffic > 0)
                            {
                                // For example 1536 bytes down and 3145728 up gives "1.5kb/3.0mb".
                                node.data = $"{ConvertTraffic(downloadTraffic)}/{ConvertTraffic(uploadTraffic)}";
                                found = true;
                            }
                        }
                    }
                    if (found)
                    {
                        form1.UpdateListViewTraffic();
                    }
                }
            });
        }

        // 将流量转换为kb或mb
        private string ConvertTraffic(long traffic)
        {
            // Thresholds use 1024, so 1023 prints "1023 B" and 1024 prints "1.0kb".
            if (traffic < 1024) // 如果小于1KB
            {
                return $"{traffic} B";
            }
            else if (traffic < 1024 * 1024) // 如果小于1MB
            {
                return $"{(traffic / 1024.0):F1}kb";
            }
            else // 否则转换为MB
            {
                return $"{(traffic / (1024.0 * 1024)):F1}mb";
            }
        }

        // 停止定时器并释放资源
        public void Dispose()
        {
            // Stopping first keeps the handler from being queued again while the timer is
            // released.
            timer.Stop();
            timer.Dispose();
        }

        // 子进程ID列表
        private static List<int> childPids = new List<int>();

        public async Task CheckForNewProcessesAsync(Form form1)
        {
            // Runs until Form1.shouldStop is set; each pass does one diff and then waits.
            while (!Form1.shouldStop)
            {
                var currentProcesses = new Dictionary<int, string>(GetRunningProcesses());
                // Except compares PID and name together, so a reused PID under a different name
                // shows up both as new and as closed.
                var newProcesses = currentProcesses.Except(previousProcessIds).ToList();
                var closedProcesses = previousProcessIds.Except(currentProcesses).ToList();
                foreach (var process in newProcesses)
                {
                    Console.WriteLine($"新开启的进程: {process.Value} (PID: {process.Key})");
                    string[] processNames;
                    // The setting is split on commas with no trimming, so a space after a comma
                    // becomes part of the next name.
                    if (Properties.Settings.Default.process_name.Contains(",")) { processNames = Properties.Settings.Default.process_name.Split(','); }
                    else
                    {
                        processNames = new string[] { Properties.Settings.Default.process_name };
                    }
                    // Process.ProcessName has no extension, so the name is tried bare and with
                    // .dll, .exe and .bat; the comparison is case-sensitive, hence both spellings
                    // of some names in the default list.
                    if (processNames.Contains(process.Value + ".dll") || processNames.Contains(process.Value + ".exe") || processNames.Contains(process.Value) || processNames.Contains(process.Value + ".bat"))
                    {
                        // true marks a listed program: AssignToNode gives it a slot of its own if it
                        // is not a child of a served PID.
                        _ = Task.Run(() => AssignToNode(process.Key, form1,true));
                        Console.WriteLine($"匹配的新进程: {process.Value}, PID: {process.Key}");
                        continue;
                    }
                    else
                    {
                        try
                        {
                            // Unlisted processes are checked too, but only get a proxy when their
                            // parent is already on a node.
                            _ = Task.Run(() => AssignToNode(process.Key, form1,false));
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine($"子进程线程错误{process.Value}{ex.ToString()}");
                        }
                    }

                }




                // 处理关闭的进程
                foreach (var process in closedProcesses)
                {
                    Console.WriteLine($"已关闭的进程: {process.Value} (PID: {process.Key})");
                    lock (childPids)
                    {
                        // Inherited PIDs are removed with false so the node's online count is not
                        // lowered for a PID that never raised it.
                        if (childPids.Contains(process.Key))
                        {
                            _ = Task.Run(() => SK5Process.DeleteProxy(process.Key, form1, false));
                            childPids.Remove(process.Key);
                        }
                         else
                        {
                            _ = Task.Run(() => SK5Process.DeleteProxy(process.Key, form1, true));
                        }
                    }
                }
                previousProcessIds = currentProcesses;
                await Task.Delay(369); // 定义定时器间隔时间
            }
        }

        // 获取当前运行的进程
        private Dictionary<int, string> GetRunningProcesses()
        {
            // Keyed by PID, which is unique among running processes, so Add does not hit
            // duplicate keys.
            var processes = new Dictionary<int, string>();
            foreach (var p in Process.GetProcesses())
            {
                // Mono 在取进程名时才读 /proc，列出后已退出的进程会抛出 InvalidOperationException，跳过它
                try { processes.Add(p.Id, p.ProcessName); } catch (InvalidOperationException) { }
            }
            return processes;
        }

        /// <summary>
        /// Fetches one proxy from the configured API only when the URL, user name and password are
        /// all set; otherwise it warns and returns null.
        /// </summary>
        public static async Task<string> PM_GetSk5()
        {
            if (!string.IsNullOrEmpty(Properties.Settings.Default.API) && !string.IsNullOrEmpty(Properties.Settings.Default.ApiUsername) && !string.IsNullOrEmpty(Properties.Settings.Default.ApiPassword))
            {
                string sk5 = await IpInfoGenerator.GetJsonFromApi(Properties.Settings.Default.API);
                if (!string.IsNullOrEmpty(sk5) && Regex.IsMatch(sk5, @"[.]\d+"))
                {
                    sk5 = sk5 + "|" + Properties.Settings.Default.ApiUsername + "|" + Properties.Settings.Default.ApiPassword;
                    return sk5;

                }
                else { SK5Process.alert("获取节点失败"); return null; }
                }
            SK5Process.alert("API账密缺少");
            return null;
        }
        /// <summary>
        /// Turns one proxy line into nodes and refreshes both list views; a null input does
        /// nothing.
        /// </summary>
        public static void PM_AddSk5ToListAndNode(string inputData, object obj)
        {
            Form1 form1 = obj as Form1;
            if(inputData != null)
            {
                inputData = inputData.Replace(":", "|").Replace("/", "|").Replace(" ", "|").Replace(",", "|");
            List<Node> nodes = Node.Parse(inputData);

            Node node = new Node();
            node.Serialize(nodes, form1.listView2);

            Node.RefreshListViews1(form1.listView1);
            Node.RefreshListViews2(form1.listView2);
        }
        }
        /// <summary>
        /// Asks WMI for the parent PID; returns the first row, or null once the process has already
        /// exited.
        /// </summary>
        public static int? GetParentProcessId(int pid)
        {
            using (var searcher = new ManagementObjectSearcher($"SELECT ParentProcessId FROM Win32_Process WHERE ProcessId = {pid}"))
            {
                foreach (ManagementObject obj in searcher.Get())
                {
                    return Convert.ToInt32(obj["ParentProcessId"]);
                }
            }
            return null;
        }
        public static bool IsChildProcess(int parentPid, int childPid)
        {
            var ppid = GetParentProcessId(childPid);
            return ppid.HasValue && ppid.Value == parentPid;
        }



        /// <summary>
        /// Runs on the thread pool and returns true only when childPid was found under a served PID
        /// and handed to ApplyProxy with that node.
        /// </summary>
        public static bool AssignToNode(int childPid, object form1,bool isListed)
        {
            // Enumerates a copy of the node list taken before the lock, so removals elsewhere do
            // not break this loop.
            List<Node> existingNodesCopy = new List<Node>(Node.existingNodes);
            bool found = false;
            lock (Node._lock)
            {
                foreach (var node in existingNodesCopy)

                {
                    if (node.pid != null)

                    {
                        {
                            foreach (var parentPid in node.pid)
                            {
                                // Each check is a WMI query, so the cost grows with the number of
                                // served PIDs.
                                if (IsChildProcess(parentPid, childPid))
                                {
                                    Console.WriteLine($"Process {childPid} is a child of process {parentPid}.");
                                    try
                                    {
                                        // The child shares the parent's node; recording it in
                                        // childPids is what later makes DeleteProxy skip the
                                        // online decrement.
                                        _ = Task.Run(() => SK5Process.ApplyProxy(childPid, form1, node));
                                        lock (childPids) childPids.Add(childPid);
                                    }
                                    catch (Exception wc)
                                    {
                                        Console.WriteLine("添加代理错误" + childPid.ToString() + wc.ToString());
                                    }

                                    found = true;
                                    return found;
                                }
                                else
                                {
                                    Console.WriteLine($"Process {childPid} is not a child of process {parentPid}.");
                                }

                            } 
                            
                        }
                    }

                }
            
            }
            // A listed program that is no child of any served PID goes to ApplyProxy with no node,
            // which picks a free slot; with an empty node list nothing is applied.
            if (isListed && existingNodesCopy.Count > 0)
            {
                _ = Task.Run(() => SK5Process.ApplyProxy(childPid, form1, null));
            }

            return found;
            
        }

    }
}
