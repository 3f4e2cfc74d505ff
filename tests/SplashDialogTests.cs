/*
 * Checks the splash dialog inside the tool's domain, and the version text it derives from the
 * four-part assembly version.
 */
using System.Drawing;
using System.Reflection;
using EIFMGR.Tool;
using Xunit;

namespace EIFMGR.Tests
{
    [Collection("EIFMGR")]
    public class SplashDialogTests
    {
        private readonly ToolDomain tool;

        public SplashDialogTests(ToolDomain tool)
        {
            this.tool = tool;
        }

        [Fact]
        public void OpensWithBackgroundVersionCopyrightAndTrialLineOnlyForTimeEval()
        {
            object[] shown = tool.Run(() =>
            {
                SplashDialog splash = new SplashDialog();
                splash.Show();
                // TimeEval and expDate are set only for the second dialog, and TimeEval is reset
                // before any label is read. So each dialog keeps the trial line it got when shown,
                // and later tests see a normal build again.
                Program.addressSupporterBase.TimeEval = true;
                Program.expDate = "31.12.2026";
                SplashDialog trial = new SplashDialog();
                trial.Show();
                Program.addressSupporterBase.TimeEval = false;
                object[] seen = { splash.BackgroundImage.Size, splash.Controls["labelVersion"].Text, splash.Controls["labelCopyright"].Text,
                    splash.Controls["labelTrial"].Visible, trial.Controls["labelTrial"].Visible, trial.Controls["labelTrial"].Text };
                splash.Close();
                trial.Close();
                return seen;
            });

            Assembly entry = typeof(Program).Assembly;
            string copyright = entry.GetCustomAttribute<AssemblyCopyrightAttribute>().Copyright;
            Assert.Equal(new object[] { new Size(520, 318), "Version " + SplashDialog.GetFormattedVersion(entry.GetName().Version.ToString()), copyright,
                false, true, "Trial license until 31.12.2026" }, shown);
        }

        /// <summary>
        /// The last part picks the suffix: 7 is alpha and gives a8, 50 is the first beta b1, 100 is
        /// a plain release, and 103 is patch p3. The third part, 0, does not appear.
        /// </summary>
        [Theory]
        [InlineData("1.2.0.7", "1.2 a8")]
        [InlineData("1.2.0.50", "1.2 b1")]
        [InlineData("1.2.0.100", "1.2")]
        [InlineData("1.2.0.103", "1.2 p3")]
        public void FormattedVersionNamesAlphaBetaReleaseAndPatch(string version, string formatted)
        {
            Assert.Equal(formatted, SplashDialog.GetFormattedVersion(version));
        }
    }
}
