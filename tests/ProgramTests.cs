/*
 * Checks what the start run by ToolDomain left behind: the license id Main read, the one message
 * box it showed, and the S-record line length parsed from ToolDomain.Arguments.
 */
using System.Linq;
using EIFMGR.Tool;
using Xunit;

namespace EIFMGR.Tests
{
    [Collection("EIFMGR")]
    public class ProgramTests
    {
        private readonly ToolDomain tool;

        public ProgramTests(ToolDomain tool)
        {
            this.tool = tool;
        }

        [Fact]
        public void StartEndsAtTheLicenseMessageForItsAddress()
        {
            string address = tool.Run(() => Program.addressSupporterBase.Address);
            string[] shown = tool.Run(() => Screen.Shown.ToArray());

            Assert.Equal("EIFMGR", address);
            // Only the license refusal is shown. Its text is the form title, a colon, and the box
            // text, and it names the refused id.
            string message = Assert.Single(shown);
            Assert.StartsWith("License Manager: ", message);
            Assert.Contains(address, message);
            Assert.EndsWith("\nPlease contact the Northwind Engineering Support team (support@northwind-engineering.example).", message);
        }

        [Fact]
        public void SrecLineLengthKeepsTheLastNumber()
        {
            // Both arguments, 64 and x64, carry 64.
            Assert.Equal(64u, tool.Run(() => Program.GetSrecLineDataSize()));
        }
    }
}
