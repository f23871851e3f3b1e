/*
 * Applies and removes per-process proxy rules through nfapi2.dll and keeps each node's online
 * count and PID list in step. ApplyProxy either attaches an inherited child to its parent's node
 * without using a slot, or finds a node with a free slot, by emulator number in mode 1 or
 * first-fit otherwise, optionally fetching a new node from the API when all slots are full.
 * DeleteProxy undoes a rule when a process exits and, in API auto-add mode 3, drops the node once
 * it serves no process.
 * Helpers read command lines through WMI, manage outbound firewall block rules with netsh, and
 * show warnings on the main form's thread.
 */
using GetLocalIP;
using Newtonsoft.Json;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;

namespace TELVANO
{
    class SK5Process

    {
        /// <summary>
        /// This class always passes type 1 and mode 3; the PID, address, port, account and password
        /// come from a node.
        /// </summary>
        [DllImport("nfapi2.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool AddProxy(int type, int pid, [MarshalAs(UnmanagedType.BStr)] string ip, int port, [MarshalAs(UnmanagedType.BStr)] string user, [MarshalAs(UnmanagedType.BStr)] string password, int mode);

        [DllImport("nfapi2.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool DelteProxy(int pid);

        /// <summary>
        /// async void: callers cannot await it and exceptions are only caught by the outer try;
        /// parentNode is the parent's node for an inherited child, or null to allocate a slot.
        /// </summary>
        public static async void ApplyProxy(int pid, object obj, Node parentNode)

        {
            try
            {
                Form1 form1 = obj as Form1;

                bool found = false;
                // Slots in use across all nodes; each node holds at most win_number processes.
                int total = Node.existingNodes.Sum(node => node.online);

                if (parentNode != null)
                {
                    // Waiting on Result blocks this thread until the native call returns.
                    var task = Task.Run(() => AddProxy(1, pid, parentNode.IpAddress, parentNode.Port, parentNode.Account, parentNode.Password, 3));
                    if (task.Result)
                    {
                        lock (Node._lock)
                        {
                            // Only the PID list grows here; online is not raised, so children
                            // never take a slot.
                            parentNode.pid.Add(pid);
                        }

                        Console.WriteLine("子进程代理结果: : " + task.Result.ToString());
                    }
                    return;
                }
                else
                {
                    // Skips allocation when every slot is taken, unless mode is 3 with auto-add.
                    // E.g. 2 nodes, win_number 1, total 2, mode 0: skipped. Apiautoadd alone also
                    // forces entry.
                    if (!(total >= Node.existingNodes.Count * Properties.Settings.Default.win_number && Properties.Settings.Default.ProxyMode != 3) || Properties.Settings.Default.Apiautoadd)
                    {
                        // 检查是否满足添加新节点的条件，并获取节点信息

                        if (total == Node.existingNodes.Count * Properties.Settings.Default.win_number && Properties.Settings.Default.Apiautoadd && Properties.Settings.Default.ProxyMode == 3)
                        {
                            // Reached only when all slots are exactly full with auto-add in mode
                            // 3; the new node appended to the list supplies the free slot for the
                            // loop below.
                            string new_sk5 = await ProcessMonitor.PM_GetSk5();
                            if (!string.IsNullOrEmpty(new_sk5) && Regex.IsMatch(new_sk5, @"[.]\d+"))
                            { ProcessMonitor.PM_AddSk5ToListAndNode(new_sk5, obj); }
                            else { alert("获取节点失败"); return; }
                        }
                            string commandLine = null;
                        if (Properties.Settings.Default.ProxyMode == 1)
                        {
                            // Mode 1 binds by emulator number, read from the process's command
                            // line.
                            commandLine = GetCommandLine(pid); Console.WriteLine("命令行:" + commandLine);

                        }

                        foreach (var node in Node.existingNodes)
                        {
                            if (node.online < Properties.Settings.Default.win_number)
                            {
                                if (Properties.Settings.Default.ProxyMode == 1)
                                {

                                    string simnumber = "";
                                    // The number is the text between "--comment" and "--startvm";
                                    // without both markers mode 1 cannot bind, so the loop stops
                                    // with a warning.
                                    if (commandLine != null && commandLine.Contains("--comment") && commandLine.Contains("--startvm"))
                                    { simnumber = IpInfoGenerator.GetMiddleText(commandLine, "--comment", "--startvm"); 
                                        // MuMu names keep only the third dash-separated part, e.g.
                                        // "MuMuPlayer-12.0-3" gives "3".
                                        if (simnumber.Contains("MuMulayer") || simnumber.Contains("MuMuPlayer")) { simnumber= GetMuMuSimulatorNumber(simnumber); }
                                        
                                    }
                                    else { alert("请更换代理模式"); alert("不可绑定进程");  break; }
                                    // Strips everything but digits, so "3 " and "#3" both become
                                    // "3".
                                    simnumber = Regex.Replace(simnumber, @"[^0-9]+", "");
                                    // A node lists the emulator numbers it accepts separated by
                                    // '-'; "1-3-5" accepts 3.
                                    string[] acceptedNumbers = node.SimulatorNumber.Split('-');
                                    if (acceptedNumbers.Contains(simnumber))
                                    {

                                        var task = Task.Run(() => AddProxy(1, pid, node.IpAddress, node.Port, node.Account, node.Password, 3));
                                        if (task.Result)
                                        {
                                            // The slot is counted only after the native call
                                            // succeeds; a failed call leaves the node as it was.
                                            node.online++;
                                            if (node.pid == null) { node.pid = new List<int> { pid }; }
                                            else
                                            {
                                                node.pid.Add(pid);
                                            }
                                            Console.WriteLine(pid.ToString() + "添加模拟器代理结果: : " + true.ToString());
                                            form1.UpdateListView1_online(node);

                                            found = true;


                                            break;
                                        }
                                        

                                        

                                    }
                                    else { 
                                        // Warns only while looking at a node whose numeric Id
                                        // equals the node count, and the loop still goes on to the
                                        // next node.
                                        if(int.TryParse(node.Id, out int id))
                                        {
                                            if (id== Node.existingNodes.Count) { alert("编号不存在"); }
                                        }
                                        
                                    }
                                    
                                }
                                else
                                {
                                    // Other modes are first-fit: the first node with a free slot
                                    // takes the process.
                                    var task = Task.Run(() => AddProxy(1, pid, node.IpAddress, node.Port, node.Account, node.Password, 3));
                                    if (task.Result)
                                    {
                                        node.online++;
                                        // Keeps the local total in step with the online count just
                                        // raised.
                                        total++;
                                        if (node.pid == null) { node.pid = new List<int> { pid }; }
                                        else
                                        {
                                            node.pid.Add(pid);
                                        }
                                        Console.WriteLine(pid.ToString() + "添加自定义代理结果: : " + true.ToString());
                                        form1.UpdateListView1_online(node);

                                        found = true;
                                        // Stores the program's full path once in
                                        // Form1.form1_fullPath.
                                        string fullPath = ProcessInfo.GetProcessPath(pid);
                                        if(fullPath != null && Form1.form1_fullPath != null)
                                        {
                                            if (!Form1.form1_fullPath.Contains(fullPath))
                                            {
                                                Form1.form1_fullPath.Add(fullPath);
                                            }
                                        }
                                        else if (fullPath != null)
                                        {
                                              Form1.form1_fullPath = new List<string> { fullPath };
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }

                }



                // found stays false when no node took the process, including when allocation was
                // skipped.
                if (!found)
                {
                    // With DisableLocal set, an unplaced process still gets a rule of this fixed
                    // form, and its result is not checked.
                    if (Properties.Settings.Default.DisableLocal)
                    {
                        //禁止本机节点通过
                        var task = Task.Run(() => AddProxy(1, pid, "1232112.121.1", 12345, "123456", "123456", 3));
                    }

                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("ApplyProxy 方法抛出异常: " + ex.Message);
            }
            return;
        }

        /// <summary>
        /// Removes the rule for an exited PID from the first node that lists it; holdsSlot false
        /// is used for inherited children so online is not lowered.
        /// </summary>
        public static void DeleteProxy(int pid, object obj,bool holdsSlot)
        {
            Form1 form1 = obj as Form1;
            lock (Node._lock)
            {
                foreach (var node in Node.existingNodes)
                {


                    if (node.pid != null)
                    {
                        // A PID with no node, e.g. a process never proxied, is ignored.
                        if (node.pid.Contains(pid))
                        {

                            var task = Task.Run(() => DelteProxy(pid));
                            if (task.Result)
                            {
                                // Counts change only when the native removal succeeds.
                                if(holdsSlot) node.online--;
                                node.pid.Remove(pid);

                                Console.WriteLine("删除代理结果: : " + true.ToString());
                                if (Properties.Settings.Default.Apiautoadd && Properties.Settings.Default.ProxyMode == 3 && node.pid.Count == 0)
                                {
                                    // In auto-add mode 3 the node is dropped from the list once
                                    // its last PID is removed; the break below ends the foreach
                                    // before the changed list is enumerated again, which would
                                    // throw.
                                    Node.existingNodes.Remove(node);
                                    Node.RefreshListViews1(form1.listView1);
                                    Node.RefreshListViews2(form1.listView2);
                                }
                                form1.UpdateListView1_online(node);
                                break;

                            }
                        }
                    }
                }

                return;
            }
        }

        /// <summary>
        /// Returns the last row's CommandLine, or null if the process is gone or WMI gives no
        /// value.
        /// </summary>
        private static string GetCommandLine(int pid)
        {
            string commandLine = null;
            using (var searcher = new ManagementObjectSearcher($"SELECT CommandLine FROM Win32_Process WHERE ProcessId = {pid}"))
            {
                foreach (ManagementObject obj in searcher.Get())
                {
                    commandLine = obj["CommandLine"]?.ToString();
                }
            }
            return commandLine;
        }
        /// <summary>
        /// Adds or deletes an outbound block rule named after the file name only, so two programs
        /// with the same file name in different folders share one rule name.
        /// </summary>
        public static void UpdateFirewallRulesForProcess(string processPath, bool isAdding)
        {
            string action = isAdding ? "add" : "delete";
            // netsh arguments add their own quotes around the path, so quotes already in it are
            // removed.
            processPath = processPath?.Replace("\"", "");
            string programName = Path.GetFileName(processPath);

            // 检查防火墙规则是否已经存在
            ProcessStartInfo checkProcessInfo = new ProcessStartInfo("netsh", $"advfirewall firewall show rule name=\"Block {programName}\"")
            {
                WindowStyle = ProcessWindowStyle.Hidden,
                CreateNoWindow = true,
                UseShellExecute = false,
                RedirectStandardOutput = true
            };

            Process checkProcess = new Process() { StartInfo = checkProcessInfo };
            checkProcess.Start();
            string output = checkProcess.StandardOutput.ReadToEnd();
            checkProcess.WaitForExit();
            checkProcess.Dispose();

            // 如果是添加规则并且规则已存在，或者是删除规则并且规则不存在，则不执行任何操作
            bool ruleExists = output.Contains($"Block {programName}");
            // Makes the call repeatable: adding an existing rule or deleting a missing one does
            // nothing.
            if ((isAdding && ruleExists) || (!isAdding && !ruleExists))
            {
                return;
            }

            // 添加或删除防火墙规则
            string command;
            if (isAdding)
            {
                command = $"advfirewall firewall add rule name=\"Block {programName}\" dir=out action=block program=\"{processPath}\" enable=yes";
            }
            else
            {
                command = $"advfirewall firewall delete rule name=\"Block {programName}\" program=\"{processPath}\"";
            }

            ProcessStartInfo info = new ProcessStartInfo("netsh", command)
            {
                WindowStyle = ProcessWindowStyle.Hidden,
                CreateNoWindow = true,
                UseShellExecute = false,
                RedirectStandardOutput = true
            };

            Process firewallProcess = new Process() { StartInfo = info };
            firewallProcess.Start();
            firewallProcess.WaitForExit();
            firewallProcess.Dispose();
        }





        /// <summary>
        /// Returns the third '-' separated part, or "" when there are fewer than three parts; ""
        /// then fails every node's number check in ApplyProxy.
        /// </summary>
        private static string GetMuMuSimulatorNumber(string simnumber)
        {
            // 使用-分隔字符串
            string[] parts = simnumber.Split('-');

            // 检查是否至少有3个部分
            if (parts.Length >= 3)
            {
                // 返回第三部分
                return parts[2];
            }
            
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Can be called from any thread; Invoke runs the warning on the thread that owns the form
        /// found under the name "Form1".
        /// </summary>
        public static void alert(string message)
        {
            // 获取Form1实例
            Form form1 = Application.OpenForms["Form1"];

            // 使用Invoke方法确保在Form1线程中更新UI
            if (form1.InvokeRequired)
            {
                form1.Invoke(new Action(() =>
                {
                    AlertForm.ShowAlert(message, AlertType.Warning, 3, ShowDirection.TopCenter);
                }));
            }
            else
            {
                AlertForm.ShowAlert(message, AlertType.Warning, 3, ShowDirection.TopCenter);
            }
        }

    }
}
