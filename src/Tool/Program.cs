/*
 * Entry point that prepares the data kernel and WinForms, parses command-line options, then gates
 * startup on the check in DS9835Call and on the disclaimer before loading the tool. Loading shows
 * a splash screen, loads a tool composition and imports SystemBase, Plugins and Libraries into one
 * application root object in that order. It then sets debug flags from -D options and starts the
 * main GUI with the project path found on the command line. SplashDialog and callers of
 * GetSrecLineDataSize read the static fields set here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using DSpace.Hbc.Data.Helpers.Initialization;
using DSpace.Hbc.Data.Kernel;
using dSPACE.EIF.Datamanager;
using dSPACE.EIF.GUI.Definitions.Interfaces;
using dSPACE.EIF.Messages.Definitions.Interfaces;


namespace EIFMGR.Tool
{
    public static class Program
    {
        /// <summary>
        /// Flag stating the address supporter version of the executable
        /// </summary>
        public static AddressSupporterAttribute addressSupporterBase = null;

        /// <summary>
        /// Set from -srec-line-length=N; stays 0 when the option is absent or its value does not
        /// parse as an unsigned integer.
        /// </summary>
        private static uint srecLineDataSize = 0;
        /// <summary>
        /// Shown by SplashDialog in the trial label; starts empty.
        /// </summary>
        public static string expDate = "";

        /// <summary>
        /// Provides the srec line data size given on the command line
        /// </summary>
        /// <returns></returns>
        public static uint GetSrecLineDataSize()
        {
            return srecLineDataSize;
        }

        /// <summary>
        /// Calls DS9835 and then DS5901. A nonzero result fails the check and returns the text from
        /// DS0133 as errorString; zero succeeds with an empty string.
        /// </summary>
        private static bool DS9835Call(dSPACE.Common.DSSecureInit.DSCSecureInit4 ds1000, out string errorString)
        {
            errorString = "";
            ds1000.DS9835();

            uint val = ds1000.DS5901();
            if (0 != val)
            {
                errorString = ds1000.DS0133();
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // [pre-]initialization code for dSPACE Hbc data access components
            BasicInitialization.Initialize();
            // Both callbacks are set to always return true before any data access.
            DataKernel.SetOnMultipleReadTransactionFromThreadFunctor(() => true);
            DataKernel.SetOnConcurrentWriteTransactionFromThreadFunctor(() => true);
            // prevent cross-thread communication (only asynchronous mode) and operations
            System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = false;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(true);

            Assembly entryAssembly = Assembly.GetEntryAssembly();
            // Startup is refused unless the entry assembly carries an AddressSupporterAttribute;
            // the first one found is kept in addressSupporterBase.
            var overallAttributes = entryAssembly.GetCustomAttributes(typeof(AddressSupporterAttribute), true);
            if (overallAttributes == null || overallAttributes.Length <= 0)
            {
                MessageBox.Show("Invalid program attributes detected. Please contact Northwind Engineering support team (support@northwind-engineering.example).", "Startup Manager", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            addressSupporterBase = overallAttributes[0] as AddressSupporterAttribute;

            List<string> debugMode = new List<string>();
            string lSelection = "";
            if (args != null && args.Length > 0)
            {
                foreach (string argument in args)
                {
                    string arg = argument.Trim();
                    // Each -D argument adds its comma-separated entries to debugMode, skipping
                    // blank ones but keeping the others untrimmed, so -Da,,b adds a and b. Several
                    // -D arguments accumulate.
                    if (arg.StartsWith("-D"))
                    {
                        string sSelection = arg.Substring(2);
                        if (!string.IsNullOrEmpty(sSelection))
                        {
                            List<string> lStrs = new List<string>(sSelection.Split(','));
                            debugMode.AddRange((from lStr in lStrs where (lStr.Trim() != "") select lStr).ToList());
                        }
                    }

                    // Srec line length option
                    if (arg.ToLower().Contains("-srec-line-length="))
                    {
                        // Matching ignores case, so -SREC-LINE-LENGTH=32 sets 32. A bad value is
                        // ignored and the earlier value stays.
                        var opt = arg.ToLower().Replace("-srec-line-length=", "");
                        try
                        {
                            srecLineDataSize = uint.Parse(opt);
                        }
                        catch (Exception) { }
                    }

                    // Detect project name
                    if (File.Exists(arg) && arg.ToLower().EndsWith("project.eifp") && string.IsNullOrEmpty(lSelection))
                    {
                        // Only the first existing file whose name ends in project.eifp is kept;
                        // the name test ignores case.
                        lSelection = arg;
                    }
                }
            }

            dSPACE.Common.DSSecureInit.DSCSecureInit4  appLicense = new dSPACE.Common.DSSecureInit.DSCSecureInit4();
            List<string> licenseIds = new List<string>();
            // The attribute's Address is the only entry passed to DS4656, which runs before
            // DS9835Call.
            licenseIds.Add(addressSupporterBase.Address);
            appLicense.DS4656(licenseIds, 0);

            string ds9835ErrorStr = "";
            // On failure, the returned message plus a support line is shown and Main exits. On
            // success, the disclaimer runs only when the stored setting asks for it, and declining
            // it also exits.
            if (!DS9835Call(appLicense, out ds9835ErrorStr))
            {
                ds9835ErrorStr += "\nPlease contact the Northwind Engineering Support team (support@northwind-engineering.example).";
                MessageBox.Show(ds9835ErrorStr, "License Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            else
            {
                // Disclaimer:
                if (DisclaimerDialog.GetShowDisclaimer())
                {
                    DisclaimerDialog dialog = new DisclaimerDialog();

                    if (dialog.ShowDialog() == DialogResult.Cancel)
                    {
                        return;
                    }
                }
            }

            SplashDialog splash = new SplashDialog();
            // Shown modelessly; DoEvents lets it paint before the loading below runs on this same
            // thread.
            splash.Show();

            Application.DoEvents();

            dSPACE.EIF.ToolComposition.Load(new dSPACE.EIF.Location("file://.\\Config\\dSPACE.EIFMGR.ToolComposition.xml"));
            
            // appRoot is placed in appRootContainer under Tool, and that container is what the
            // importer, data manager and main GUI receive.
            dSPACE.EIF.Object appRoot = dSPACE.EIF.Object.CreateObject<dSPACE.EIF.Object>("dSPACE.EIF.ApplRoot");
            dSPACE.EIF.Container appRootContainer = new dSPACE.EIF.Container("Tool", "Object containing tool");
            appRootContainer.Add("Tool", appRoot);

            dSPACE.EIF.Location importLoc = new dSPACE.EIF.Location("file://.\\SystemBase");
            dSPACE.EIF.Importer.Definitions.IFImporter importer = dSPACE.EIF.Object.GetInterface<dSPACE.EIF.Importer.Definitions.IFImporter>(appRoot);
            // SystemBase is imported with no flags, directly into the container, before the data
            // manager is taken from appRoot.
            importer.Import(appRootContainer, importLoc.GetSubLocations(), null);

            dSPACE.EIF.Datamanager.IFDataManager dataManager = dSPACE.EIF.Object.GetInterface<dSPACE.EIF.Datamanager.IFDataManager>(appRoot);
            dSPACE.EIF.Container sessionFlags = new dSPACE.EIF.Container("Flags", "List of flags used for importing information");
            // updateData carries the Update flag for both later imports, while sessionFlags,
            // without it, is what Start receives. Each import runs inside a handle from GetHandle
            // that the using block disposes afterwards.
            dSPACE.EIF.Container updateData = sessionFlags.Clone();
            updateData.Add(dSPACE.EIF.Datamanager.SessionFlags.Update);
            using (dSPACE.EIF.Container handle = dataManager.GetHandle(appRootContainer, updateData))
            {
                importLoc = new dSPACE.EIF.Location("file://.\\Plugins");
                importer.Import(handle, importLoc.GetSubLocations(), updateData);
            }

            // Progress and message interfaces from appRoot are added when present, otherwise
            // default implementations, so they are in the container when Libraries are imported.
            appRootContainer.Add(dSPACE.EIF.Object.GetInterface<dSPACE.EIF.Messages.Definitions.Interfaces.IFMessagesProgress>(appRoot) ??
                        new dSPACE.EIF.Messages.Definitions.Interfaces.IFMessagesProgressDefault());
            appRootContainer.Add(dSPACE.EIF.Object.GetInterface<dSPACE.EIF.Messages.Definitions.Interfaces.IFMessages>(appRoot) ??
                        new dSPACE.EIF.Messages.Definitions.Interfaces.IFMessagesDefault());

            using (dSPACE.EIF.Container handleLib = dataManager.GetHandle(appRootContainer, updateData))
            {
                importLoc = new dSPACE.EIF.Location("file://.\\Libraries");
                importer.Import(handleLib, importLoc.GetSubLocations(), updateData);
            }

            IFMessages message = dSPACE.EIF.Object.GetInterface<IFMessages>(appRoot);
            // The Messages class has to be initialized for debug messages!
            message.SetDebugFlags(debugMode);
            // The splash closes only after all imports and the debug setup are done.
            splash.Close();

            // Without a main GUI interface, Main returns and the application ends. Otherwise
            // LoadProject holds the chosen project path, or an empty string when none was given.
            if (dSPACE.EIF.Object.GetInterface<IFMainGUI>(appRoot) != null)
            {
                appRootContainer.Add("LoadProject", lSelection);
                dSPACE.EIF.Object.GetInterface<IFMainGUI>(appRoot).Start(appRootContainer, sessionFlags);
            }
        }
    }
}
