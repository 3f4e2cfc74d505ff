using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EIFMGR.Tool;
using Xunit;

namespace EIFMGR.Tests
{
    /// <summary>
    /// Starts EIFMGR.exe once, as the entry assembly of an application domain of its own, with the
    /// per-user data folder in a temporary folder. The start ends at the license message; the
    /// dialogs behind the check are then created in that domain, where Main has set
    /// Program.addressSupporterBase.
    /// </summary>
    public class ToolDomain : IDisposable
    {
        public static readonly string[] Arguments = { "-srec-line-length=64", "-srec-line-length=x64" };

        public readonly string DataFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly AppDomain domain;
        private readonly Runner runner;

        public ToolDomain()
        {
            Directory.CreateDirectory(DataFolder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);
            string exe = typeof(Program).Assembly.Location;
            domain = AppDomain.CreateDomain("EIFMGR", null, new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(exe) });
            runner = (Runner)domain.CreateInstanceAndUnwrap(typeof(Runner).Assembly.FullName, typeof(Runner).FullName);
            Run(() => { Screen.Watch(); return true; });
            domain.ExecuteAssembly(exe, Arguments);
        }

        /// <summary>
        /// Runs func in the tool's domain; it must capture nothing, and its result must be
        /// serializable.
        /// </summary>
        public T Run<T>(Func<T> func)
        {
            return (T)runner.Run(func);
        }

        public void Dispose()
        {
            Directory.Delete(DataFolder, true);
        }
    }

    public class Runner : MarshalByRefObject
    {
        public object Run(Delegate func)
        {
            return func.DynamicInvoke();
        }
    }

    /// <summary>
    /// Lives in the tool's domain: notes each form that shows up, with a message box's text, and
    /// hands it to Act, which closes it unless a test sets otherwise, so no run waits on a window.
    /// </summary>
    public static class Screen
    {
        public static List<string> Shown = new List<string>();
        public static Action<Form> Act = form => form.Close();

        public static void Watch()
        {
            List<Form> seen = new List<Form>();
            Application.Idle += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(open => open.Visible && !seen.Contains(open)).ToList())
                {
                    seen.Add(form);
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Shown.Add(form.Text + (text == null ? "" : ": " + text.GetValue(form)));
                    Act(form);
                }
            };
        }
    }

    [CollectionDefinition("EIFMGR")]
    public class ToolCollection : ICollectionFixture<ToolDomain>
    {
    }
}
