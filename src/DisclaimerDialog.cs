/*
 * Shows a read-only rich-text disclaimer at startup and stores, in a per-user XML file, whether it
 * should appear again. Program calls the static GetShowDisclaimer first, and only when it returns
 * true is the dialog built and shown modally. Accept stays disabled until the user scrolls the
 * text near its bottom. The checkbox state is written through ChangeSettingsFile on each toggle
 * and again when the form closes. Every static entry point first recomputes settingsPath from the
 * entry assembly, and GetShowDisclaimer also repairs the file layout that UpdateSettings later
 * relies on.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Runtime.InteropServices;

namespace EIFMGR
{
    /// <summary>
    /// Modal form whose DialogResult comes from the Accept (OK) and Decline (Cancel) buttons, which
    /// Program maps to continue or exit.
    /// </summary>
    public class DisclaimerDialog : Form
    {
        #region Variables

        private System.ComponentModel.IContainer components;
        private Button buttonAccept;
        private Button buttonDecline;

        /// <summary>
        /// Starts checked and disabled; its Checked value is what gets written as the stored
        /// show-at-startup flag.
        /// </summary>
        private CheckBox checkBoxWarningShow;

        /// <summary>
        /// Directory for the settings file, ending in a backslash; it stays empty until
        /// SetCfgFilePath runs, which every static member below calls first.
        /// </summary>
        private static string settingsPath = "";
        private static string settingsFile = "ECUIFManagerSettings.xml";

        /// <summary>
        /// Scroll bar selectors passed as the nBar argument of the scroll APIs below; only the
        /// vertical one is used here.
        /// </summary>
        public const int SBS_HORZ = 0;
        public const int SBS_VERT = 1;
        public const int SBS_CTL = 2;
        public const int SBS_BOTH = 3;

        public const int WM_VSCROLL = 0x0115;
        public const int WM_HSCROLL = 0x0114;

        public const int SB_LINEUP = 0;
        public const int SB_LINEDOWN = 1;
        public const int SB_PAGEUP = 2;
        public const int SB_PAGEDOWN = 3;
        public const int SB_THUMBPOSITION = 4;
        public const int SB_THUMBTRACK = 5;
        public const int SB_TOP = 6;
        public const int SB_BOTTOM = 7;
        public const int SB_ENDSCROLL = 8;

        #endregion

        #region Functions
        #region Dispose and InitializeComponent
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private RichTextBox richTextBox;
        private PictureBox pictureBoxWarning;
        /// <summary>
        /// Win32 scroll bar queries on the rich text box handle, used to detect when the disclaimer
        /// has been scrolled to its end.
        /// </summary>
        [DllImport("User32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int GetScrollPos(IntPtr hWnd, int nBar);
        [DllImport("User32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int GetScrollRange(IntPtr hwnd, int nBar, ref int lpMinPos, ref int lpMaxPos);

        /// <summary>
        /// The initial state matters: Accept and the checkbox start disabled and are enabled only
        /// by richTextBox_VScroll, Enter maps to Accept and Escape maps to Decline.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DisclaimerDialog));
            this.buttonAccept = new System.Windows.Forms.Button();
            this.buttonDecline = new System.Windows.Forms.Button();
            this.checkBoxWarningShow = new System.Windows.Forms.CheckBox();
            this.richTextBox = new System.Windows.Forms.RichTextBox();
            this.pictureBoxWarning = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarning)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonAccept
            // 
            this.buttonAccept.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonAccept.Enabled = false;
            this.buttonAccept.Location = new System.Drawing.Point(358, 346);
            this.buttonAccept.Name = "buttonAccept";
            this.buttonAccept.Size = new System.Drawing.Size(76, 25);
            this.buttonAccept.TabIndex = 0;
            this.buttonAccept.Text = "Accept";
            this.buttonAccept.UseVisualStyleBackColor = true;
            this.buttonAccept.Click += new System.EventHandler(this.buttonAccept_Click);
            // 
            // buttonDecline
            // 
            this.buttonDecline.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonDecline.Location = new System.Drawing.Point(440, 346);
            this.buttonDecline.Name = "buttonDecline";
            this.buttonDecline.Size = new System.Drawing.Size(76, 25);
            this.buttonDecline.TabIndex = 1;
            this.buttonDecline.Text = "Decline";
            this.buttonDecline.UseVisualStyleBackColor = true;
            this.buttonDecline.Click += new System.EventHandler(this.buttonDecline_Click);
            // 
            // checkBoxWarningShow
            // 
            this.checkBoxWarningShow.AutoSize = true;
            this.checkBoxWarningShow.Checked = true;
            this.checkBoxWarningShow.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxWarningShow.Enabled = false;
            this.checkBoxWarningShow.Location = new System.Drawing.Point(12, 350);
            this.checkBoxWarningShow.Name = "checkBoxWarningShow";
            this.checkBoxWarningShow.Size = new System.Drawing.Size(216, 17);
            this.checkBoxWarningShow.TabIndex = 2;
            this.checkBoxWarningShow.Text = "Always show this warning during start-up";
            this.checkBoxWarningShow.UseVisualStyleBackColor = true;
            this.checkBoxWarningShow.CheckedChanged += new System.EventHandler(this.checkBoxWarningShow_CheckedChanged);
            // 
            // richTextBox
            // 
            this.richTextBox.Location = new System.Drawing.Point(53, 12);
            this.richTextBox.Name = "richTextBox";
            this.richTextBox.ReadOnly = true;
            this.richTextBox.Size = new System.Drawing.Size(463, 324);
            this.richTextBox.TabIndex = 3;
            this.richTextBox.Text = "";
            this.richTextBox.VScroll += new System.EventHandler(this.richTextBox_VScroll);
            // 
            // pictureBoxWarning
            // 
            this.pictureBoxWarning.ErrorImage = null;
            this.pictureBoxWarning.Location = new System.Drawing.Point(12, 130);
            this.pictureBoxWarning.Name = "pictureBoxWarning";
            this.pictureBoxWarning.Size = new System.Drawing.Size(35, 39);
            this.pictureBoxWarning.TabIndex = 4;
            this.pictureBoxWarning.TabStop = false;
            // 
            // DisclaimerDialog
            // 
            this.AcceptButton = this.buttonAccept;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonDecline;
            this.ClientSize = new System.Drawing.Size(528, 379);
            this.Controls.Add(this.pictureBoxWarning);
            this.Controls.Add(this.richTextBox);
            this.Controls.Add(this.checkBoxWarningShow);
            this.Controls.Add(this.buttonDecline);
            this.Controls.Add(this.buttonAccept);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DisclaimerDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ECU Interface Manager Disclaimer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DisclaimerDialog_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarning)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion

        public DisclaimerDialog()
        {
            // Fills settingsPath before any handler below can save settings through it.
            DisclaimerDialog.SetCfgFilePath();

            InitializeComponent();
            this.Icon = Properties.Resources.ApplIco;
            pictureBoxWarning.Image = Properties.Resources.Exclamation.ToBitmap();           
            // The disclaimer text is RTF from resources; setting it after InitializeComponent
            // replaces the empty designer text.
            richTextBox.Rtf = Properties.Resources.ECUIFManager_Disclaimer;
        }

        /// <summary>
        /// Runs on each vertical scroll. The threshold is the scroll range maximum minus the box
        /// height in pixels: max 1000 and height 324 give 676, so a position of 676 or more enables
        /// Accept and the checkbox. Nothing disables them again, so scrolling back up keeps them
        /// enabled.
        /// </summary>
        private void richTextBox_VScroll(object sender, EventArgs e)
        {
            int minVal = 0;
            int maxVal = 0;
            GetScrollRange(richTextBox.Handle, SBS_VERT, ref minVal, ref maxVal);
            maxVal -= richTextBox.Height;
            if (GetScrollPos(richTextBox.Handle, SBS_VERT) >= maxVal)
            {
                checkBoxWarningShow.Enabled = true;
                buttonAccept.Enabled = true;
            }
        }

        /// <summary>
        /// Writes the new value at once; FormClosing writes the same value again, and
        /// UpdateSettings skips that write when the value equals the stored one.
        /// </summary>
        private void checkBoxWarningShow_CheckedChanged(object sender, EventArgs e)
        {
            DisclaimerDialog.ChangeSettingsFile(checkBoxWarningShow.Checked);
        }

        private static void SetCfgFilePath()
        {
            Assembly asm = Assembly.GetEntryAssembly();
            string asmVersion = asm.GetName().Version.ToString();
            string shortVersion = asmVersion.Substring(0, asmVersion.LastIndexOf("."));
            string asmName = asm.GetName().Name;
            settingsPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) +
                @"\dSPACE\" + asmName + @"\" + shortVersion + @"\";
        }

        /// <summary>
        /// Makes sure the file exists, creating it empty if needed, then hands off to
        /// UpdateSettings. File creation does not create the directory; on any failure a message
        /// box is shown and nothing is saved.
        /// </summary>
        public static void ChangeSettingsFile(Boolean showDisclaimer)
        {
            DisclaimerDialog.SetCfgFilePath();
            string file = settingsPath + settingsFile;

            if (!File.Exists(file))
            {
                try
                {
                    var f = File.Create(file);
                    f.Close();
                }
                catch (Exception)
                {
                    MessageBox.Show("Could not save the application settings!", "Application Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            // An empty file is fine here, because UpdateSettings first calls GetShowDisclaimer,
            // which rebuilds an unreadable file into a valid layout.
            DisclaimerDialog.UpdateSettings(file, showDisclaimer);
        }

        /// <summary>
        /// Reads the stored flag and rewrites the file in a normalized form: one root, one General
        /// child and at least one ShowDisclaimer element. Returns true when the directory cannot be
        /// created, when the file is missing or when no ShowDisclaimer is stored. Every call that
        /// gets past the directory check writes the file.
        /// </summary>
        public static Boolean GetShowDisclaimer()
        {
            DisclaimerDialog.SetCfgFilePath();

            string file = settingsPath + settingsFile;

            Boolean showDisclaimer = true;

            Boolean newElement = true;

            XmlDocument xmlDocument = new XmlDocument();
            // A null resolver keeps Load from resolving external DTDs or entities.
            xmlDocument.XmlResolver = null;
            XmlNode topNode = null;
            XmlNode tempNode = null;

            if (!Directory.Exists(settingsPath))
            {
                try
                {
                    Directory.CreateDirectory(settingsPath);
                }
                catch (Exception)
                {
                    MessageBox.Show("Could not save the application settings!", "Application Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Falls back to showing the disclaimer when the settings cannot be stored.
                    return true;
                }
            }

            if (File.Exists(file))
            {
                using (StreamReader stream = new StreamReader(File.OpenRead(file)))
                {
                    try
                    {
                        // A load failure, such as on the empty file that ChangeSettingsFile
                        // creates, leaves the document empty, and the checks below rebuild it.
                        xmlDocument.Load(stream);
                    }
                    catch (Exception)
                    {
                        // If there's any problem during the load operation,
                        // new settings will be created.
                    }
                }
                // The root is searched at any depth. If none is found, the whole document,
                // including any unrelated content already loaded, is replaced by a new declaration
                // and root.
                XmlNodeList nodeList = xmlDocument.SelectNodes("//dSPACE");
                if (nodeList.Count == 0)
                {
                    xmlDocument = new XmlDocument();
                    //declaration
                    xmlDocument.AppendChild(xmlDocument.CreateXmlDeclaration("1.0", "", ""));
                    //build root element
                    topNode = xmlDocument.CreateNode(XmlNodeType.Element, "dSPACE", "");
                    xmlDocument.AppendChild(topNode);
                }
                else
                {
                    topNode = nodeList[0];
                }

                XmlNodeList generalNodeList = topNode.SelectNodes("General");
                // Only one General element is kept. With zero or several, all are removed and a
                // fresh empty one is appended, so any ShowDisclaimer values inside the duplicates
                // are dropped and the default true is written.
                if (generalNodeList.Count != 1)
                {
                    if (generalNodeList.Count > 1)
                    {
                        foreach (XmlNode generalNode in generalNodeList)
                        {
                            topNode.RemoveChild(generalNode);
                        }
                    }

                    tempNode = xmlDocument.CreateNode(XmlNodeType.Element, "General", "");
                    topNode.AppendChild(tempNode);
                }
                else
                {
                    tempNode = generalNodeList[0];
                }

                XmlNodeList showDisclaimerNodes = tempNode.SelectNodes("ShowDisclaimer");

                if (showDisclaimerNodes.Count > 0)
                {
                    // Only the first value counts. Text that is not a boolean makes TryParse write
                    // false, so 'yes' reads as false, while 'True' or ' false ' parse normally
                    // after trimming.
                    Boolean.TryParse(showDisclaimerNodes[0].InnerText.Trim(), out showDisclaimer);

                    if (showDisclaimerNodes.Count > 1)
                    {
                        // Extra ShowDisclaimer elements after the first are deleted so the file
                        // keeps a single value.
                        for (int i = 1; i < showDisclaimerNodes.Count; ++i)
                        {
                            tempNode.RemoveChild(showDisclaimerNodes[i]);
                        }
                    }

                    newElement = false;
                }
            }
            else
            {
                //declaration
                xmlDocument.AppendChild(xmlDocument.CreateXmlDeclaration("1.0", "", ""));
                //build root element
                topNode = xmlDocument.CreateNode(XmlNodeType.Element, "dSPACE", "");
                xmlDocument.AppendChild(topNode);

                tempNode = xmlDocument.CreateNode(XmlNodeType.Element, "General", "");
                topNode.AppendChild(tempNode);
            }

            // Adds the missing element with the current value, which on this path is always the
            // default true.
            if (newElement)
            {
                XmlNode newNode = xmlDocument.CreateNode(XmlNodeType.Element, "ShowDisclaimer", "");
                newNode.InnerText = showDisclaimer.ToString();
                tempNode.AppendChild(newNode);
            }

            // File.Create truncates the file, so the normalized document fully replaces the old
            // content.
            using (StreamWriter stream = new StreamWriter(File.Create(file)))
            {
                xmlDocument.Save(stream);
            }

            return showDisclaimer;
        }

        /// <summary>
        /// Calls GetShowDisclaimer before loading the file, because that call both returns the
        /// stored value and guarantees that the General/ShowDisclaimer path exists, which the index
        /// [0] below relies on. The file is rewritten only when the requested value differs from
        /// the stored one.
        /// </summary>
        private static void UpdateSettings(String file, Boolean showDisclaimer)
        {
            XmlDocument settingsDocument = new XmlDocument();
            settingsDocument.XmlResolver = null;
            bool actualBool = DisclaimerDialog.GetShowDisclaimer();

            using (StreamReader sr = new StreamReader(File.OpenRead(file)))
            {
                settingsDocument.Load(sr);
            }

            XmlNodeList showDisclaimerNodeList = settingsDocument.SelectNodes("//dSPACE/General/ShowDisclaimer");

            if (showDisclaimer != actualBool)
            {
                showDisclaimerNodeList[0].InnerText = showDisclaimer.ToString();

                using (StreamWriter sw = new StreamWriter(File.Create(file)))
                {
                    settingsDocument.Save(sw);
                }
            }
        }

        /// <summary>
        /// Declining forces the checkbox back to checked, so the disclaimer shows on the next start
        /// whatever the user chose; the FormClosing save then stores true.
        /// </summary>
        private void buttonDecline_Click(object sender, EventArgs e)
        {
            checkBoxWarningShow.Checked = true;
            Close();
        }

        private void buttonAccept_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Runs on every close path, including Accept, Decline and the window close box, and stores
        /// the checkbox's final state.
        /// </summary>
        private void DisclaimerDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            DisclaimerDialog.ChangeSettingsFile(checkBoxWarningShow.Checked);
        }
        #endregion
    }
}
