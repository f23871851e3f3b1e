/*
 * Checks that added nodes get Ids following those already present, that a line without a usable
 * port is dropped, that a node without emulator numbers takes its Id as its number, and that both
 * list views show the new rows.
 */
using System.Linq;
using Xunit;

namespace TELVANO.Tests
{
    public class NodeTests
    {
        [Fact]
        public void AddingNodesFillsBothListsAndNumbersAfterExistingNodes()
        {
            Ui.Reset(0, 1, "1.1.1.1:1080:u1:p1", "no port here", "2.2.2.2 1081");

            Assert.Equal(new[] { "1", "2" }, Node.existingNodes.Select(n => n.Id));
            Node first = Node.existingNodes[0];
            Assert.Equal(("1.1.1.1", 1080, "u1", "p1", "1"), (first.IpAddress, first.Port, first.Account, first.Password, first.SimulatorNumber));
            Assert.Equal("2", Node.existingNodes[1].SimulatorNumber);
            Assert.Equal("1.1.1.1:1080", Ui.Cell(Ui.Form.listView1, 0, 1));
            Assert.Equal("0", Ui.Cell(Ui.Form.listView1, 0, 2));
            Assert.Equal("u1", Ui.Cell(Ui.Form.listView2, 0, 3));

            // A comma-separated line is accepted as well; it becomes node 3 and keeps its own
            // numbers, 1-3.
            Ui.Run(() => { ProcessMonitor.PM_AddSk5ToListAndNode("3.3.3.3,1082,u3,p3,1-3", Ui.Form); return 0; });

            Node third = Node.existingNodes[2];
            Assert.Equal(("3", "1-3"), (third.Id, third.SimulatorNumber));
            Assert.Equal(3, Ui.Run(() => Ui.Form.listView2.Items.Count));
            Assert.Equal("1-3", Ui.Cell(Ui.Form.listView2, 2, 5));
        }
    }
}
