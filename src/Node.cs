/*
 * One SOCKS5 node: its address and login, the emulator numbers it accepts, and the processes it
 * serves. existingNodes is the list that both list views show; _lock guards the nodes' PID lists.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TELVANO
{
    public class Node
    {
        /// <summary>
        /// Read and written under _lock in this file; Ids come from its Count, so the order of
        /// addition sets the numbering.
        /// </summary>
        public static List<Node> existingNodes = new List<Node>();
        public static readonly object _lock = new object();

        public string Id { get; set; }
        public string IpAddress { get; set; }
        public int Port { get; set; }
        public string Account { get; set; }
        public string Password { get; set; }
        // 可绑定的模拟器编号，用 '-' 分隔，如 "1-3-5"
        public string SimulatorNumber { get; set; }
        public int online;
        /// <summary>
        /// Not initialised here; it stays null until other code assigns a list.
        /// </summary>
        public List<int> pid;
        // 流量文本，如 "1.5kb/3.0mb"
        public string data = "";

        /// <summary>
        /// 每行一个节点：ip|端口|账号|密码|模拟器编号，后三项可省略；端口不是整数的行跳过。
        /// </summary>
        public static List<Node> Parse(string text)
        {
            var nodes = new List<Node>();
            // Splitting on both characters leaves an empty entry between them for CRLF, and
            // RemoveEmptyEntries drops it.
            foreach (string line in text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = line.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length < 2 || !int.TryParse(parts[1], out int port)) continue;
                nodes.Add(new Node
                {
                    IpAddress = parts[0],
                    Port = port,
                    Account = parts.Length > 2 ? parts[2] : "",
                    Password = parts.Length > 3 ? parts[3] : "",
                    SimulatorNumber = parts.Length > 4 ? parts[4] : ""
                });
            }
            return nodes;
        }

        /// <summary>
        /// 把节点加入 existingNodes，编号接在已有节点之后；没有模拟器编号的节点以自己的编号为编号。
        /// </summary>
        public string Serialize(List<Node> nodes, ListView listView2)
        {
            // Adding and numbering under one lock keeps two callers from taking the same Id and
            // keeps the refresh methods from seeing a node without one.
            lock (_lock)
            {
                foreach (var node in nodes)
                {
                    existingNodes.Add(node);
                    // The Id is the list length just after adding: with two nodes present, the
                    // next one gets "3".
                    node.Id = existingNodes.Count.ToString();
                    // Example: a node with no numbers that is added third gets SimulatorNumber
                    // "3".
                    if (string.IsNullOrEmpty(node.SimulatorNumber)) node.SimulatorNumber = node.Id;
                }
            }
            // Returns JSON of only the nodes passed in, now carrying their Ids, not of the whole
            // list.
            return JsonConvert.SerializeObject(nodes);
        }

        // 以下两个方法会在工作线程上被调用（有时持有 _lock），用 BeginInvoke 交给界面线程，不等待
        public static void RefreshListViews1(ListView listView)
        {
            // BeginInvoke rather than Invoke, because a caller holding _lock would otherwise wait
            // for the UI thread, which takes _lock just below.
            if (listView.InvokeRequired) { listView.BeginInvoke(new Action(() => RefreshListViews1(listView))); return; }
            // Rebuilt from scratch, so rows follow existingNodes in order; the Tag set here is
            // what Form1's updaters match on.
            listView.Items.Clear();
            lock (_lock)
            {
                foreach (var node in existingNodes)
                {
                    listView.Items.Add(new ListViewItem(new[] { node.Id, node.IpAddress + ":" + node.Port, node.online.ToString(), node.data }) { Tag = node });
                }
            }
        }

        public static void RefreshListViews2(ListView listView)
        {
            if (listView.InvokeRequired) { listView.BeginInvoke(new Action(() => RefreshListViews2(listView))); return; }
            listView.Items.Clear();
            lock (_lock)
            {
                foreach (var node in existingNodes)
                {
                    // No Tag is set here, so these rows can only change through a full rebuild.
                    listView.Items.Add(new ListViewItem(new[] { node.Id, node.IpAddress, node.Port.ToString(), node.Account, node.Password, node.SimulatorNumber }));
                }
            }
        }
    }
}
