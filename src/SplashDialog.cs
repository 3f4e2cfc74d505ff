namespace EIFMGR
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using EIFMGR.Tool;
    using System.Reflection;

    public class SplashDialog : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;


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
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Label labelCopyright;
        private System.Windows.Forms.Label labelTrial;
        private Label labelECUInterface;
        private Label labelManager;
        private void InitializeComponent()
        {
            this.labelVersion = new System.Windows.Forms.Label();
            this.labelCopyright = new System.Windows.Forms.Label();
            this.labelTrial = new System.Windows.Forms.Label();
            this.labelECUInterface = new System.Windows.Forms.Label();
            this.labelManager = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.BackColor = System.Drawing.Color.Transparent;
            this.labelVersion.Font = new System.Drawing.Font("Calibri", 16F);
            this.labelVersion.ForeColor = System.Drawing.Color.DarkBlue;
            this.labelVersion.Location = new System.Drawing.Point(6, 219);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(111, 26);
            this.labelVersion.TabIndex = 0;
            this.labelVersion.Text = "Version X.X";
            this.labelVersion.UseWaitCursor = true;
            // 
            // labelCopyright
            // 
            this.labelCopyright.AutoSize = true;
            this.labelCopyright.BackColor = System.Drawing.Color.Transparent;
            this.labelCopyright.Font = new System.Drawing.Font("Calibri", 8F);
            this.labelCopyright.ForeColor = System.Drawing.Color.DarkBlue;
            this.labelCopyright.Location = new System.Drawing.Point(8, 302);
            this.labelCopyright.Name = "labelCopyright";
            this.labelCopyright.Size = new System.Drawing.Size(295, 15);
            this.labelCopyright.TabIndex = 1;
            this.labelCopyright.Text = "© Copyright XXXX, Northwind Engineering. All rights reserved.";
            this.labelCopyright.UseWaitCursor = true;
            // 
            // labelTrial
            // 
            this.labelTrial.AutoSize = true;
            this.labelTrial.BackColor = System.Drawing.Color.Transparent;
            this.labelTrial.Font = new System.Drawing.Font("Calibri", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.labelTrial.ForeColor = System.Drawing.Color.Red;
            this.labelTrial.Location = new System.Drawing.Point(7, 255);
            this.labelTrial.Name = "labelTrial";
            this.labelTrial.Size = new System.Drawing.Size(199, 19);
            this.labelTrial.TabIndex = 2;
            this.labelTrial.Text = "Trial license until 01.03.2012";
            this.labelTrial.UseWaitCursor = true;
            this.labelTrial.Visible = false;
            // 
            // labelECUInterface
            // 
            this.labelECUInterface.BackColor = System.Drawing.Color.Transparent;
            this.labelECUInterface.Font = new System.Drawing.Font("Calibri", 27.75F);
            this.labelECUInterface.ForeColor = System.Drawing.Color.DarkBlue;
            this.labelECUInterface.Location = new System.Drawing.Point(3, 93);
            this.labelECUInterface.Margin = new System.Windows.Forms.Padding(0);
            this.labelECUInterface.Name = "labelECUInterface";
            this.labelECUInterface.Size = new System.Drawing.Size(228, 43);
            this.labelECUInterface.TabIndex = 3;
            this.labelECUInterface.Text = "ECU Interface";
            this.labelECUInterface.UseWaitCursor = true;
            // 
            // labelManager
            // 
            this.labelManager.BackColor = System.Drawing.Color.Transparent;
            this.labelManager.Font = new System.Drawing.Font("Calibri", 27.75F);
            this.labelManager.ForeColor = System.Drawing.Color.DarkBlue;
            this.labelManager.Location = new System.Drawing.Point(3, 128);
            this.labelManager.Margin = new System.Windows.Forms.Padding(0);
            this.labelManager.Name = "labelManager";
            this.labelManager.Size = new System.Drawing.Size(158, 42);
            this.labelManager.TabIndex = 4;
            this.labelManager.Text = "Manager";
            this.labelManager.UseWaitCursor = true;
            // 
            // SplashDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImage = global::EIFMGR.Properties.Resources.EIFMgr;
            this.ClientSize = new System.Drawing.Size(520, 318);
            this.ControlBox = false;
            this.Controls.Add(this.labelECUInterface);
            this.Controls.Add(this.labelTrial);
            this.Controls.Add(this.labelCopyright);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.labelManager);
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 9F);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SplashDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "splash";
            this.UseWaitCursor = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


        public SplashDialog()
        {         
            InitializeComponent();
            // Places the title 30 pixels above the Manager label, at y = 98.
            this.labelECUInterface.Location = new Point(3, 128 - 30);

            // Version string of the running executable, reduced below to its first two parts plus
            // a suffix.
            string lversion = Assembly.GetEntryAssembly().GetName().Version.ToString();
            string formattedVer = GetFormattedVersion(lversion);
            //setting main version
            this.labelVersion.Text = this.labelVersion.Text.Replace("X.X", formattedVer);

            // Reads the attribute that Program stored at startup, so this form is built only after
            // Main has set addressSupporterBase; expDate supplies the date text.
            if (Program.addressSupporterBase.TimeEval)
            {
                this.labelTrial.Text = "Trial license until " + Program.expDate;
                this.labelTrial.Visible = true;
            }

            //setting copyright            
            object[] assemblyAttr = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
            if (assemblyAttr.Length > 0)
            {
                AssemblyCopyrightAttribute copyrightAttr = ((AssemblyCopyrightAttribute)assemblyAttr[0]);
                this.labelCopyright.Text = copyrightAttr.Copyright;
            }
        }

        /// <summary>
        /// Formats an assembly version string for display
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        public static string GetFormattedVersion(string version)
        {
            string _version = "";

            // handling alpha/beta/patch
            int index = version.IndexOf(".", 0);
            index = version.IndexOf(".", index + 1);
            string v1v2 = version.Substring(0, index);

            int patchNumber = -1;
            int.TryParse(version.Substring(version.LastIndexOf(".") + 1), out patchNumber);
            if (index >= 0)
            {
                _version = v1v2;
            }

            if (patchNumber != -1 && patchNumber != 100)
            {
                if (patchNumber >= 0 && patchNumber < 50)
                {
                    _version += " a" + (patchNumber + 1);
                }
                else if (patchNumber >= 50 && patchNumber < 100)
                {
                    _version += " b" + (patchNumber - 49);
                }
                else
                {
                    _version += " p" + (patchNumber - 100);
                }
            }
            return _version;
        }

    }
}
