/*
 * Drives UpdateSensorTips, started as Program starts it, through ShowDialog and a timer-driven
 * answer callback, then checks which bitmaps reached the drive's SensorTips folder and what the
 * status and data labels say. Tests either leave PRINEREX_CLOUD unset to read the cloud folder
 * beside the program, or point it at their own Temp folder filled with test lists. Run is the
 * shared driver: it clicks CLOSE once that button shows, or closes the form when a test-supplied
 * condition holds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NUnit.Framework;

namespace AdvancedSenseXMUtility.Tests
{
    /// <summary>
    /// UpdateSensorTips as Program starts it, on the stand-in cloud (stubs/cloud) and XM drive.
    /// </summary>
    [TestFixture]
    public class SensorTipsTests : XMDriveTest
    {
        /// <summary>
        /// Resolves to /media/AdvancedSenseXM/APPLICATIONDATA/SensorTips, the folder that FileNames
        /// lists to see which bitmaps were written to the drive.
        /// </summary>
        private const string TipsOnDrive = XMDrive + "APPLICATIONDATA/SensorTips";

        [TearDown]
        public void UseShippedCloud()
        {
            // Clearing the variable sends SensorTipsCloud.Folder back to the folder beside the
            // program, so a test that points it at Temp does not affect the next test.
            Environment.SetEnvironmentVariable("PRINEREX_CLOUD", null);
        }

        /// <summary>
        /// Runs the form until its CLOSE button shows, or until done says the run has stopped.
        /// </summary>
        private static DialogResult Run(UpdateSensorTips form, Func<bool> done = null)
        {
            Button close = (Button)form.Controls["buttonClose"];
            return ShowDialog(form, () =>
            {
                // CLOSE is checked first, so done is consulted only while CLOSE is hidden; closing
                // a modal form with Close leaves its DialogResult as Cancel.
                if (close.Visible)
                {
                    close.PerformClick();
                }
                else if (done != null && done())
                {
                    form.Close();
                }
            });
        }

        [Test]
        public void WritesABitmapForEveryTipToTheDrive()
        {
            UpdateSensorTips form = new UpdateSensorTips(false);
            // Records every control added to the form after construction, so the test can later
            // check that each one was disposed.
            List<Control> renderers = new List<Control>();
            form.ControlAdded += (s, e) => renderers.Add(e.Control);

            Assert.That(Run(form), Is.EqualTo(DialogResult.OK));
            Assert.That(form.Controls["labelStatus"].Text, Is.EqualTo("Complete."));
            // Each hidden renderer is removed and disposed; none is dropped from the form undisposed.
            Assert.That(renderers.Where(c => !c.IsDisposed), Is.Empty);
            // Hot Work has no O2 tip; CO is listed twice but written once.
            Assert.That(FileNames(TipsOnDrive), Is.EqualTo(new[] { "Confined Space CO.bmp", "Confined Space H2S.bmp",
                "Confined Space O2.bmp", "Hot Work CO.bmp", "Hot Work H2S.bmp" }));
        }

        [Test]
        public void FactoryModeKeepsALocalCopyInstead()
        {
            // Starting one second early allows for coarse file times: with a start at 5.7 s, the
            // limit is 4.7 s, and a write at 5.9 s that is stored as 5 s still counts as later.
            DateTime start = DateTime.Now.AddSeconds(-1);
            UpdateSensorTips form = new UpdateSensorTips(true);

            Assert.That(Run(form), Is.EqualTo(DialogResult.OK));
            string local = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/AdvancedSenseXM/SDCARD/APPLICATIONDATA/SensorTips/";
            Assert.That(File.GetLastWriteTime(local + "Hot Work H2S.bmp"), Is.GreaterThan(start));
            Assert.That(FileNames(TipsOnDrive), Is.Empty);
            // Five conversions match the five bitmaps that the non-factory test expects from the
            // same cloud folder.
            Assert.That(form.Controls["labelData"].Text, Does.StartWith("Successful Conversions: 5\nErrors: 0\n"));
        }

        [Test]
        public void ReportsACloudThatCannotBeReached()
        {
            // Temp is a new, empty folder, so reading categories.txt throws, and the form is
            // expected to report this on its status label.
            Environment.SetEnvironmentVariable("PRINEREX_CLOUD", Temp);
            UpdateSensorTips form = new UpdateSensorTips(false);
            Label status = (Label)form.Controls["labelStatus"];

            // CLOSE may never show after this failure, so the run also ends once the status text
            // appears.
            Run(form, () => status.Text == "Unable to get list of sensor tips.");
            Assert.That(status.Text, Is.EqualTo("Unable to get list of sensor tips."));
            Assert.That(FileNames(TipsOnDrive), Is.Empty);
        }

        [Test]
        public void MovesOnPastASensorWhoseTipsCannotBeFetched()
        {
            // No tips folder: every tip call throws, as it does when the network is down.
            File.WriteAllText(Temp + "/categories.txt", "1,Confined Space\n");
            // One category and two sensors give two tip requests, and each one throws.
            File.WriteAllText(Temp + "/sensors.txt", "10,CO\n20,H2S\n");
            Environment.SetEnvironmentVariable("PRINEREX_CLOUD", Temp);
            UpdateSensorTips form = new UpdateSensorTips(false);
            Button close = (Button)form.Controls["buttonClose"];
            int errorBoxes = 0;

            ShowDialog(form, () =>
            {
                // Any visible form other than the update form is taken as an error box and
                // answered with OK.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f.Visible);
                if (box != null)
                {
                    Assert.That(++errorBoxes, Is.LessThanOrEqualTo(2), "error boxes, one a sensor");
                    Press(box, "OK");
                }
                else if (close.Visible)
                {
                    close.PerformClick();
                }
            });
            Assert.That(form.Controls["labelStatus"].Text, Is.EqualTo("Complete but with 2 error(s) and 0 successes."));
        }

        [Test]
        public void CountsATipThatFailsToConvertAsAnError()
        {
            // A "/" in the sensor name makes the bitmap's path point into a folder that is not there.
            Directory.CreateDirectory(Temp + "/tips");
            File.WriteAllText(Temp + "/categories.txt", "1,Confined Space\n");
            File.WriteAllText(Temp + "/sensors.txt", "10,CO\n40,LEL/CH4\n");
            File.WriteAllText(Temp + "/tips/1_10.html", "<p>CO</p>");
            File.WriteAllText(Temp + "/tips/1_40.html", "<p>LEL</p>");
            Environment.SetEnvironmentVariable("PRINEREX_CLOUD", Temp);
            UpdateSensorTips form = new UpdateSensorTips(false);

            // A failed conversion does not end the run: CLOSE still shows and the dialog returns
            // OK.
            Assert.That(Run(form), Is.EqualTo(DialogResult.OK));
            Assert.That(form.Controls["labelStatus"].Text, Is.EqualTo("Complete but with 1 error(s) and 1 successes."));
            Assert.That(FileNames(TipsOnDrive), Is.EqualTo(new[] { "Confined Space CO.bmp" }));
        }
    }
}
