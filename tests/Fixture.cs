using Xunit;

// One Windows Forms UI: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CreditCardAuthenticationManager.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.ServiceProcess;
    using System.Threading;
    using System.Windows.Forms;
    using Microsoft.Win32;

    /// <summary>
    /// Points the registry and the stand-in services at a temporary folder, and drives frmMain.
    /// </summary>
    public static class Fixture
    {
        public const string ServiceName = "Credit Card Authentication Server";
        public static readonly string RegKey = (string)typeof(frmMain).GetField("RegKey", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        private static readonly string root = Path.Combine(Path.GetTempPath(), "manager-tests-" + Guid.NewGuid().ToString("N"));
        private static readonly string servicesDir = Path.Combine(root, "services");

        static Fixture()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(root, "registry"));
            Environment.SetEnvironmentVariable("SERVICES_DIR", servicesDir);
            Directory.CreateDirectory(servicesDir);
        }

        /// <summary>
        /// Clears the settings and installs the service with the given status (null: not installed).
        /// </summary>
        public static void Reset(string status)
        {
            Registry.LocalMachine.DeleteSubKeyTree(RegKey.Substring(RegKey.IndexOf('\\') + 1), false);
            SetService(status);
        }

        public static void SetService(string status)
        {
            string path = Path.Combine(servicesDir, ServiceName);
            if (status == null)
                File.Delete(path);
            else
            {
                // Written aside and renamed into place, so that a reader never sees half a file.
                File.WriteAllText(path + ".new", status);
                if (File.Exists(path))
                    File.Replace(path + ".new", path, null);
                else
                    File.Move(path + ".new", path);
            }
        }

        public static string ServiceFile()
        {
            return File.ReadAllText(Path.Combine(servicesDir, ServiceName));
        }

        public static ServerHandler Handler()
        {
            ServiceController svc = new ServiceController();
            svc.ServiceName = ServiceName;
            return new ServerHandler(svc);
        }

        public static frmMain Open()
        {
            frmMain form = new frmMain();
            form.Show();
            WaitFor(() => false, 100);
            return form;
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        public static string Panel(Form form, int index)
        {
            return Find<StatusBar>(form, "stbMain").Panels[index].Text;
        }

        /// <summary>
        /// Pumps the message loop until the condition holds or the time is up.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return condition();
        }

        /// <summary>
        /// Clicks the button and returns the texts of the message boxes it opened, closing each.
        /// </summary>
        public static List<string> Click(Form form, string name)
        {
            List<string> texts = new List<string>();
            using (System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer())
            {
                closer.Interval = 100;
                closer.Tick += delegate
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
                        box.Close();
                    }
                };
                closer.Start();
                Find<Button>(form, name).PerformClick();
            }
            return texts;
        }
    }
}
