/*
 * Tests the proxy API path against a local HttpListener that answers each request with the next
 * queued body, or with 404 and no body once the queue is empty. One test checks how PM_GetSk5
 * joins the API's answer to the stored login and when it gives null. The other checks that a node
 * fetched from the API serves a started program and its child, and that it is removed once the
 * program exits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace TELVANO.Tests
{
    public class ApiTests : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Queue<string> answers = new Queue<string>();
        private readonly string url;

        public ApiTests()
        {
            // Binding port 0 lets the system pick a free port, which is released again for
            // HttpListener.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            listener.Prefixes.Add(url);
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    // More requests than queued answers give a failed request rather than an empty
                    // success.
                    byte[] body = Encoding.UTF8.GetBytes(answers.Count > 0 ? answers.Dequeue() : "");
                    context.Response.StatusCode = body.Length > 0 ? 200 : 404;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
            // Settings.Default is shared across tests; Dispose resets only API, so the login stays
            // set.
            var settings = Properties.Settings.Default;
            settings.API = url;
            settings.ApiUsername = "apiuser";
            settings.ApiPassword = "apipass";
        }

        public void Dispose()
        {
            listener.Close();
            Properties.Settings.Default.API = "";
        }

        [Fact]
        public async Task GetSk5JoinsLoginAndRefusesMissingSettingsOrBadBody()
        {
            Ui.Reset(3, 1);
            answers.Enqueue("5.6.7.8:3128");
            // The host:port body comes back with the stored account and password appended after
            // '|'.
            Assert.Equal("5.6.7.8:3128|apiuser|apipass", await ProcessMonitor.PM_GetSk5());

            answers.Enqueue("no proxy left");
            // A body that is not host:port gives null and the 获取节点失败 warning.
            Assert.Null(await ProcessMonitor.PM_GetSk5());
            Assert.True(Ui.AlertShown("获取节点失败"));

            // With the password emptied, the expected result is null and a missing-login warning.
            Properties.Settings.Default.ApiPassword = "";
            Assert.Null(await ProcessMonitor.PM_GetSk5());
            Assert.True(Ui.AlertShown("API账密缺少"));
        }

        [Fact]
        public void FullSlotsInMode3FetchANodeThatLeavesWithItsProgram()
        {
            Ui.Reset(3, 1, "10.0.0.1:1080:a:a");
            // The one listed node is marked as holding a program and Apiautoadd is on, so the
            // queued answer is what the next program is expected to receive.
            Node.existingNodes[0].online = 1;
            Properties.Settings.Default.Apiautoadd = true;
            answers.Enqueue("5.6.7.8:3128");

            var p = Ui.StartListed("read; sleep 60; read");
            Ui.WaitFor(() => Ui.NodeOf(p.Id) != null, "从API取到的节点接收进程");
            Node fetched = Ui.NodeOf(p.Id);
            // The fetched node takes the queued host and port, the stored login, and online 1.
            Assert.Equal(("5.6.7.8", 3128, "apiuser", "apipass", 1), (fetched.IpAddress, fetched.Port, fetched.Account, fetched.Password, fetched.online));
            Ui.WaitFor(() => Ui.Run(() => Ui.Form.listView2.Items.Count) == 2, "节点出现在列表");

            // 子进程先退出：节点仍为父进程所用，留在列表中
            p.StandardInput.WriteLine();
            Ui.WaitFor(() => fetched.pid.Count == 2, "子进程跟随父进程");
            // Single fails unless exactly one PID other than the parent's is present.
            int child = fetched.pid.Single(id => id != p.Id);
            System.Diagnostics.Process.GetProcessById(child).Kill();
            Ui.WaitFor(() => Ui.NodeOf(child) == null, "子进程退出后删除");
            // The child's exit removes its PID, but the node stays listed.
            Assert.Contains(fetched, Node.existingNodes);

            p.Kill();
            Ui.WaitFor(() => !Node.existingNodes.Contains(fetched), "进程退出后删除节点");
            // Each view is back to one row once the fetched node leaves.
            Ui.WaitFor(() => Ui.Run(() => Ui.Form.listView1.Items.Count + Ui.Form.listView2.Items.Count) == 2, "列表中删除节点");
        }
    }
}
