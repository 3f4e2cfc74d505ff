/*
 * Checks the disclaimer dialog and its stored choice inside the tool's own application domain,
 * where each lambda passed to tool.Run executes. The first test opens the dialog twice, once
 * declined and once closed, and reads its controls from Screen.Act as it appears. The second
 * writes the settings file directly between reads and compares the rewritten file with fixed
 * one-line documents. Both tests share the settings file whose path the constructor builds.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using EIFMGR.Tool;
using Xunit;

namespace EIFMGR.Tests
{
    [Collection("EIFMGR")]
    public class DisclaimerDialogTests
    {
        private readonly ToolDomain tool;
        private readonly string file;

        public DisclaimerDialogTests(ToolDomain tool)
        {
            this.tool = tool;
            file = Path.Combine(tool.DataFolder, "dSPACE", "EIFMGR", typeof(Program).Assembly.GetName().Version.ToString(3), "ECUIFManagerSettings.xml");
            // Creates the settings folder, as Main does before the dialog.
            tool.Run(() => DisclaimerDialog.GetShowDisclaimer());
        }

        private string Stored()
        {
            // DisableFormatting gives one line without indentation, so the result can be compared
            // with the constants below.
            return XDocument.Load(file).Root.ToString(SaveOptions.DisableFormatting);
        }

        [Fact]
        public void OpensLockedAndDeclineOrClosingGivesCancelAndShowsAgain()
        {
            object[] result = tool.Run(() =>
            {
                List<object> opened = new List<object>();
                // Act runs once the dialog is visible. Everything is noted before the click,
                // because clicking Decline ends ShowDialog.
                Screen.Act = form =>
                {
                    opened.Add(((RichTextBox)form.Controls["richTextBox"]).Text);
                    // The placeholder icon is 32 pixels wide, the default icon of a form is not.
                    opened.Add(form.Icon.Width);
                    opened.Add(((PictureBox)form.Controls["pictureBoxWarning"]).Image != null);
                    opened.Add(form.Controls["buttonAccept"].Enabled);
                    opened.Add(form.Controls["checkBoxWarningShow"].Enabled);
                    ((Button)form.Controls["buttonDecline"]).PerformClick();
                };
                // The hidden choice is stored first, so reading true afterwards shows that
                // declining set it back to show.
                DisclaimerDialog.ChangeSettingsFile(false);
                DialogResult declined = new DisclaimerDialog().ShowDialog();
                bool showAfterDecline = DisclaimerDialog.GetShowDisclaimer();

                // Closing the window without a button is expected to act like Decline.
                Screen.Act = form => form.Close();
                DisclaimerDialog.ChangeSettingsFile(false);
                DialogResult closed = new DisclaimerDialog().ShowDialog();
                bool showAfterClose = DisclaimerDialog.GetShowDisclaimer();
                opened.AddRange(new object[] { declined, showAfterDecline, closed, showAfterClose });
                return opened.ToArray();
            });

            Assert.StartsWith("ECU Interface Manager - Disclaimer", (string)result[0]);
            // Expected: the 32-pixel icon, a warning image, Accept and the checkbox disabled, then
            // Cancel with the disclaimer shown again, for both the decline and the close.
            Assert.Equal(new object[] { 32, true, false, false, DialogResult.Cancel, true, DialogResult.Cancel, true }, result.Skip(1).ToArray());
        }

        [Fact]
        public void StoredChoiceIsReadBackFromOneNormalizedFile()
        {
            const string show = "<dSPACE><General><ShowDisclaimer>True</ShowDisclaimer></General></dSPACE>";
            const string hide = "<dSPACE><General><ShowDisclaimer>False</ShowDisclaimer></General></dSPACE>";

            // A missing file reads as show and is written anew.
            File.Delete(file);
            Assert.True(tool.Run(() => DisclaimerDialog.GetShowDisclaimer()));
            Assert.Equal(show, Stored());

            Assert.False(tool.Run(() => { DisclaimerDialog.ChangeSettingsFile(false); return DisclaimerDialog.GetShowDisclaimer(); }));
            Assert.Equal(hide, Stored());

            // Unreadable text reads as show and is replaced by the show document.
            File.WriteAllText(file, "not a settings file");
            Assert.True(tool.Run(() => DisclaimerDialog.GetShowDisclaimer()));
            Assert.Equal(show, Stored());

            // A second General element also reads as show and is rewritten.
            File.WriteAllText(file, "<dSPACE><General><ShowDisclaimer>False</ShowDisclaimer></General><General /></dSPACE>");
            Assert.True(tool.Run(() => DisclaimerDialog.GetShowDisclaimer()));
            Assert.Equal(show, Stored());

            // With two ShowDisclaimer entries, the result follows the first one, False, and the
            // file is stored back with a single entry.
            File.WriteAllText(file, "<dSPACE><General><ShowDisclaimer>False</ShowDisclaimer><ShowDisclaimer>True</ShowDisclaimer></General></dSPACE>");
            Assert.False(tool.Run(() => DisclaimerDialog.GetShowDisclaimer()));
            Assert.Equal(hide, Stored());
        }
    }
}
