/*
 * Checks how started programs are given nodes: the first free node in order, no node once all are
 * full, children sharing their parent's node without taking a slot, binding by the emulator number
 * in the command line's --comment (plain or in a MuMuPlayer name), warnings when no number or no
 * matching number is found, and the traffic text of served processes.
 */
using System.Linq;
using Xunit;

namespace TELVANO.Tests
{
    public class PlacementTests
    {
        [Fact]
        public void Mode0TakesFirstFreeSlotAndBlocksWhenAllAreFull()
        {
            Ui.Reset(0, 1, "10.0.0.1:1080:a:a", "10.0.0.2:1081:b:b");
            Node first = Node.existingNodes[0], second = Node.existingNodes[1];

            var p1 = Ui.StartListed("read");
            Ui.WaitFor(() => Ui.NodeOf(p1.Id) == first, "第一个进程进节点1");
            Ui.WaitFor(() => Ui.Cell(Ui.Form.listView1, 0, 2) == "1", "节点1在线为1");
            // The child bash also waits on stdin, so it stays alive while it is checked.
            var p2 = Ui.StartListed("read; $BASH -c read; read");
            Ui.WaitFor(() => Ui.NodeOf(p2.Id) == second, "第二个进程进节点2");
            // 列表中的程序由节点2的进程启动：跟随父进程进节点2，不占位置
            p2.StandardInput.WriteLine();
            // The child joins p2's node: pid grows to 2 while online stays 1, as checked at the
            // end.
            Ui.WaitFor(() => second.pid.Count == 2, "列表中的子进程跟随节点2的父进程");

            // Settings.Default is shared by the tests and is not reset here.
            Properties.Settings.Default.DisableLocal = true;
            var p3 = Ui.StartListed("read");
            // 没有空位：不进任何节点，只加上禁止本机通过的规则
            Ui.WaitFor(() => Ui.DelteProxy(p3.Id), "第三个进程的阻止规则");
            Assert.Null(Ui.NodeOf(p3.Id));
            // Each node still counts one program; the child in node 2 added a PID, not a slot.
            Assert.Equal(new[] { 1, 1 }, Node.existingNodes.Select(n => n.online));
        }

        [Fact]
        public void ChildSharesParentNodeWithoutSlotAndExitsFreeOnlyTheirOwn()
        {
            Ui.Reset(0, 1, "10.0.0.1:1080:a:a");
            Node node = Node.existingNodes[0];
            // After the first line, sleep 60 runs as a child that can be killed; the last read
            // keeps the parent waiting.
            var parent = Ui.StartListed("read; sleep 60; read");
            Ui.WaitFor(() => Ui.NodeOf(parent.Id) == node, "父进程进节点");

            parent.StandardInput.WriteLine();
            Ui.WaitFor(() => node.pid.Count == 2, "子进程跟随父进程");
            int child = node.pid.Single(p => p != parent.Id);
            // The child added a PID without raising online above 1.
            Assert.Equal(1, node.online);

            System.Diagnostics.Process.GetProcessById(child).Kill();
            Ui.WaitFor(() => !node.pid.Contains(child), "子进程退出后删除");
            Assert.False(Ui.DelteProxy(child));
            Assert.Equal(1, node.online);

            parent.Kill();
            // Only the parent's exit frees the slot: online back to 0 and the PID list empty.
            Ui.WaitFor(() => node.online == 0 && node.pid.Count == 0, "父进程退出后空出位置");
            Assert.False(Ui.DelteProxy(parent.Id));

            // 空出的节点可以再分配
            var again = Ui.StartListed("read");
            Ui.WaitFor(() => Ui.NodeOf(again.Id) == node, "新进程进空出的节点");
        }

        [Fact]
        public void Mode1BindsByEmulatorNumberIncludingMuMuNames()
        {
            // The first node accepts emulator 2 only; the second accepts 1, 3 and 5.
            Ui.Reset(1, 2, "10.0.0.1:1080:a:a:2", "10.0.0.2:1081:b:b:1-3-5");

            var plain = Ui.StartListed("read", "--comment 3 --startvm vm1");
            // Number 3 is in 1-3-5, so the second node.
            Ui.WaitFor(() => Ui.NodeOf(plain.Id) == Node.existingNodes[1], "编号3进节点2");
            var mumu = Ui.StartListed("read", "--comment MuMuPlayer-12.0-2 --startvm vm1");
            // The trailing 2 of the MuMuPlayer name, not the 12, picks the first node.
            Ui.WaitFor(() => Ui.NodeOf(mumu.Id) == Node.existingNodes[0], "MuMu编号2进节点1");
        }

        [Fact]
        public void Mode1WarnsWithoutMarkersOrMatchingNumber()
        {
            Ui.Reset(1, 2, "10.0.0.1:1080:a:a:2", "10.0.0.2:1081:b:b:1-3-5");

            var unmarked = Ui.StartListed("read");
            // With no --comment and --startvm in the command line, both warnings are expected and
            // no node is given.
            Ui.WaitFor(() => Ui.AlertShown("请更换代理模式") && Ui.AlertShown("不可绑定进程"), "缺少标记的提示");
            var unmatched = Ui.StartListed("read", "--comment 9 --startvm vm1");
            // 9 is in neither node's numbers.
            Ui.WaitFor(() => Ui.AlertShown("编号不存在"), "编号不存在的提示");
            Assert.Null(Ui.NodeOf(unmarked.Id));
            Assert.Null(Ui.NodeOf(unmatched.Id));
        }

        [Fact]
        public void TrafficCellShowsDownloadAndUploadOfServedProcesses()
        {
            Ui.Reset(0, 1, "10.0.0.1:1080:a:a");
            // printf writes 3,000,000 bytes: 3000000 / 1048576 ≈ 2.86, shown as 2.9mb.
            var p = Ui.StartListed("printf \"%3000000s\" x > /dev/null; read");
            Ui.WaitFor(() => Ui.NodeOf(p.Id) != null, "进程进节点");
            Ui.WaitFor(() => Ui.Cell(Ui.Form.listView1, 0, 3).EndsWith("/2.9mb"), "流量显示");
            // The first part has at most one decimal and a unit of " B", kb or mb.
            Assert.Matches(@"^\d+(\.\d)?( B|kb|mb)/2\.9mb$", Ui.Cell(Ui.Form.listView1, 0, 3));
        }
    }
}
