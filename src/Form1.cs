/*
 * Main window: the node lists, the box that adds nodes, and the settings that the placement jobs
 * read. Load starts the process monitor; closing the window stops it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TELVANO
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Set to true in Form1_FormClosing and never reset here; static, so code outside this form
        /// can read it without a reference to the form.
        /// </summary>
        public static bool shouldStop;
        // ApplyProxy 记下的已分配程序的完整路径，供防火墙规则使用
        public static List<string> form1_fullPath = new List<string>();

        // 代理模式下拉框的各项依次对应的 ProxyMode 值
        private static readonly int[] proxyModes = { 0, 1, 3 };

        /// <summary>
        /// Null until Form1_Load runs; FormClosing disposes it and does not check for null.
        /// </summary>
        private ProcessMonitor monitor;

        public Form1()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            var settings = Properties.Settings.Default;
            numWinNumber.Value = settings.win_number;
            // Example: a stored ProxyMode of 3 gives index 2, the third item; a value not in
            // proxyModes gives -1, which leaves nothing selected.
            cmbProxyMode.SelectedIndex = Array.IndexOf(proxyModes, settings.ProxyMode);
            chkDisableLocal.Checked = settings.DisableLocal;
            txtProcessName.Text = settings.process_name;
            txtApi.Text = settings.API;
            txtApiUsername.Text = settings.ApiUsername;
            txtApiPassword.Text = settings.ApiPassword;
            chkApiautoadd.Checked = settings.Apiautoadd;

            monitor = new ProcessMonitor(this);
            // The task is not awaited, so Load returns and the window can show while the check
            // keeps running.
            _ = monitor.CheckForNewProcessesAsync(this);
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            shouldStop = true;
            monitor.Dispose();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Parsing and the list refresh happen inside that call; the box is cleared only if it
            // returns.
            ProcessMonitor.PM_AddSk5ToListAndNode(txtNodes.Text, this);
            txtNodes.Clear();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            var settings = Properties.Settings.Default;
            settings.win_number = (int)numWinNumber.Value;
            // The index maps back through proxyModes, so the third item stores 3, not 2.
            settings.ProxyMode = proxyModes[cmbProxyMode.SelectedIndex];
            settings.DisableLocal = chkDisableLocal.Checked;
            settings.process_name = txtProcessName.Text;
            settings.API = txtApi.Text;
            settings.ApiUsername = txtApiUsername.Text;
            settings.ApiPassword = txtApiPassword.Text;
            settings.Apiautoadd = chkApiautoadd.Checked;
            settings.Save();
        }

        // 禁止本机节点通过：为每个已分配的程序加上或删除出站阻止规则
        private void chkDisableLocal_CheckedChanged(object sender, EventArgs e)
        {
            // ToArray takes a copy first, so a path added to form1_fullPath while this loop runs
            // cannot invalidate the enumeration.
            foreach (string path in form1_fullPath.ToArray())
            {
                SK5Process.UpdateFirewallRulesForProcess(path, chkDisableLocal.Checked);
            }
        }

        // 以下两个方法会在工作线程上被调用（有时持有 Node._lock），用 BeginInvoke 交给界面线程，不等待
        public void UpdateListView1_online(Node node)
        {
            // Not waiting matters here: a worker holding Node._lock would block on the UI thread,
            // while the UI thread may itself be waiting for that lock in Node.RefreshListViews1.
            if (InvokeRequired) { BeginInvoke(new Action(() => UpdateListView1_online(node))); return; }
            foreach (ListViewItem item in listView1.Items)
            {
                // Rows are matched by reference to the Tag that RefreshListViews1 sets; a node
                // with no row is skipped. Column 2 is the online count.
                if (item.Tag == node) item.SubItems[2].Text = node.online.ToString();
            }
        }

        public void UpdateListViewTraffic()
        {
            if (InvokeRequired) { BeginInvoke(new Action(UpdateListViewTraffic)); return; }
            foreach (ListViewItem item in listView1.Items)
            {
                // Every row's Tag must be a Node, as RefreshListViews1 sets it; column 3 shows the
                // data text.
                item.SubItems[3].Text = ((Node)item.Tag).data;
            }
        }
    }
}
