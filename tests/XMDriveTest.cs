using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NUnit.Framework;

namespace AdvancedSenseXMUtility.Tests
{
    /// <summary>
    /// Each test gets a fresh stand-in XM drive (stubs/xm-drive), ejected again when it ends, and a
    /// temporary folder of its own.
    /// </summary>
    public abstract class XMDriveTest
    {
        public const string XMDrive = "/media/AdvancedSenseXM/";

        protected string Temp;

        [SetUp]
        public void AttachDrive()
        {
            Temp = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Temp);
            XMDriveCommand("attach");
        }

        [TearDown]
        public void EjectDrive()
        {
            if (Directory.Exists(XMDrive))
            {
                XMDriveCommand("eject");
            }
            Directory.Delete(Temp, true);
        }

        protected static void XMDriveCommand(string verb)
        {
            string dir = TestContext.CurrentContext.TestDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs/xm-drive")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            Process p = Process.Start(new ProcessStartInfo("bash", "\"" + Path.Combine(dir, "stubs/xm-drive") + "\" " + verb) { UseShellExecute = false });
            p.WaitForExit();
            Assert.That(p.ExitCode, Is.EqualTo(0), "xm-drive " + verb);
        }

        protected static string[] FileNames(string folder)
        {
            return Directory.GetFiles(folder).Select(f => Path.GetFileName(f)).OrderBy(f => f).ToArray();
        }

        /// <summary>
        /// Shows the form with ShowDialog and calls answer from a timer every 100 ms until the form
        /// closes: answer looks at Application.OpenForms (the form, its message boxes and file
        /// dialog) and acts on them. Fails the test when the form is still open after a minute.
        /// </summary>
        protected static DialogResult ShowDialog(Form form, Action answer)
        {
            Exception error = null;
            DateTime limit = DateTime.Now.AddSeconds(60);
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                try
                {
                    if (error == null)
                    {
                        if (DateTime.Now > limit)
                        {
                            throw new TimeoutException("The form did not close in time.");
                        }
                        answer();
                    }
                }
                catch (Exception ex)
                {
                    error = error ?? ex;
                }
                if (error != null)
                {
                    // Give up: cancel every dialog, then the form.
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToArray().Reverse())
                    {
                        f.DialogResult = DialogResult.Cancel;
                    }
                }
            };
            timer.Start();
            DialogResult result = form.ShowDialog();
            timer.Dispose();
            if (error != null)
            {
                throw error;
            }
            return result;
        }

        protected static void Press(Control parent, string text)
        {
            parent.Controls.OfType<Button>().First(b => b.Text == text).PerformClick();
        }
    }
}
