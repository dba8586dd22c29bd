/*
 * Runs the firmware update as Program does, using the drive found by XMFileUtils.GetXMRoot and a
 * ZIP built for each test. RunUpdate puts two fixed steps, pressing Open Update and filling in the
 * file dialog, ahead of each test's own steps. It then answers forms in the order given, matching
 * each by caption. The tests check what was copied to the drive, the release notes shown in the
 * form, and the final DialogResult.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using NUnit.Framework;

namespace AdvancedSenseXMUtility.Tests
{
    /// <summary>
    /// The firmware update as Program starts it: the drive found by XMFileUtils, UpdateForm shown
    /// modally, "Open Update" pressed and every dialog answered as a user would.
    /// </summary>
    [TestFixture]
    public class UpdateFormTests : XMDriveTest
    {
        /// <summary>
        /// Each entry holds "contents of " plus its name, so a test can compare copied text. The
        /// archive always goes to Temp/update.zip, and Create mode refuses an existing file, so
        /// this runs once per test.
        /// </summary>
        private string MakeZip(params string[] names)
        {
            string zip = Path.Combine(Temp, "update.zip");
            using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            {
                foreach (string name in names)
                {
                    using (StreamWriter writer = new StreamWriter(archive.CreateEntry(name).Open()))
                    {
                        writer.Write("contents of " + name);
                    }
                }
            }
            return zip;
        }

        /// <summary>
        /// Opens the ZIP from the file dialog, then answers each dialog in turn: a step waits until
        /// a new form with its caption is on top and acts on it.
        /// </summary>
        private static DialogResult RunUpdate(string zip, params KeyValuePair<string, Action<Form>>[] steps)
        {
            // Only xmdrive is used; the returned APPLICATIONDATA path is discarded.
            string xmdrive;
            XMFileUtils.GetXMRoot(out xmdrive);
            UpdateForm form = new UpdateForm(xmdrive);
            var all = new List<KeyValuePair<string, Action<Form>>>
            {
                // Pressed later, from the message loop: the file dialog blocks the click.
                Step("Update XM", f => f.BeginInvoke(new Action(((Button)f.Controls["buttonOpen"]).PerformClick))),
                Step("Open XM Update File", f =>
                {
                    // Fails through ShowDialog's error handling if the dialog has fewer than two
                    // ComboBoxes.
                    f.Controls.Cast<Control>().Where(c => c.GetType() == typeof(ComboBox)).ElementAt(1).Text = zip;
                    Press(f, "Open");
                })
            };
            all.AddRange(steps);
            Form last = null;
            int next = 0;
            DialogResult result = ShowDialog(form, () =>
            {
                // The form on top, once the one answered last has gone.
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                // Checking top against last stops a box that is still visible on the next tick
                // from being answered twice, which matters because three steps in a row share the
                // caption "Update".
                if (next < all.Count && top != null && top != last && top.Text == all[next].Key)
                {
                    last = top;
                    all[next++].Value(top);
                }
            });
            // Fails when the form closed before every step had its turn, for example after an
            // unexpected Cancel.
            Assert.That(next, Is.EqualTo(all.Count), "dialogs answered");
            return result;
        }

        private static KeyValuePair<string, Action<Form>> Step(string caption, Action<Form> answer)
        {
            return new KeyValuePair<string, Action<Form>>(caption, answer);
        }

        [Test]
        public void CopiesTheFirmwareAndHelpToTheDriveAndWalksThroughTheUpdate()
        {
            // other.bin and help/logo.png are decoys: the assertions expect only the three
            // firmware files at the root and only the .txt help files in HELP.
            string zip = MakeZip("prinerexboot.bin", "prinerexapp.bin", "prinerexfs.bin", "other.bin",
                                 "ReleaseNotes.txt", "help/gases.txt", "help/menus.txt", "help/logo.png");
            // Filled in while the first "Update" box is open, before the drive is ejected.
            string[] root = null, help = null, applicationData = null;
            string notes = null;

            DialogResult result = RunUpdate(zip,
                Step("Update", f =>
                {
                    root = FileNames(XMDrive);
                    help = FileNames(XMDrive + "APPLICATIONDATA/HELP");
                    applicationData = Directory.GetFileSystemEntries(XMDrive + "APPLICATIONDATA");
                    notes = Application.OpenForms.OfType<UpdateForm>().First().Controls["textBox1"].Text;
                    Press(f, "OK");
                }),
                Step("Update", f =>
                {
                    // Still connected: pull the cable, then OK.
                    XMDriveCommand("eject");
                    Press(f, "OK");
                }),
                Step("Update", f => Press(f, "OK")));

            Assert.That(result, Is.EqualTo(DialogResult.OK));
            // FileNames sorts by name, so the expected arrays are in sorted order.
            Assert.That(root, Is.EqualTo(new[] { "prinerexapp.bin", "prinerexboot.bin", "prinerexfs.bin" }));
            Assert.That(help, Is.EqualTo(new[] { "gases.txt", "menus.txt" }));
            Assert.That(applicationData.Length, Is.EqualTo(1));
            Assert.That(notes, Is.EqualTo("Release Notes\r\n\r\ncontents of ReleaseNotes.txt"));
        }

        [Test]
        public void RefusesAZipWithoutThreeFirmwareFiles()
        {
            // With only two firmware files, an Error box is expected, then the form comes back to
            // "Update XM", where Cancel is pressed.
            string zip = MakeZip("prinerexboot.bin", "prinerexapp.bin", "help/gases.txt");

            DialogResult result = RunUpdate(zip,
                Step("Error", f => Press(f, "OK")),
                Step("Update XM", f => Press(f, "Cancel")));

            Assert.That(result, Is.EqualTo(DialogResult.Cancel));
            // Nothing was copied: the root still holds only APPLICATIONDATA, and that folder is
            // empty.
            Assert.That(Directory.GetFileSystemEntries(XMDrive), Is.EqualTo(new[] { XMDrive + "APPLICATIONDATA" }));
            Assert.That(Directory.GetFileSystemEntries(XMDrive + "APPLICATIONDATA"), Is.Empty);
        }

        [Test]
        public void CancelAtTheEjectPromptCancelsTheUpdate()
        {
            string zip = MakeZip("prinerexboot.bin", "prinerexapp.bin", "prinerexfs.bin");

            // Pressing Cancel on the first "Update" box is expected to end the whole dialog with
            // Cancel.
            Assert.That(RunUpdate(zip, Step("Update", f => Press(f, "Cancel"))), Is.EqualTo(DialogResult.Cancel));
        }
    }
}
