using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SharpCompress;
using SharpCompress.Archives;
using SharpCompress.Readers;
using System.Threading;

namespace AdvancedSenseXMUtility
{
    /// <summary>
    /// Opens a .ZIP file and finds files within that are the proper patterns.
    /// Displays instructions to the product and copies files to the appropriate directories.
    /// </summary>
    public partial class UpdateForm : Form
    {
        private ArrayList _binfilesToMove = new ArrayList();
        private ArrayList _helpfilesToMove = new ArrayList();

        private string _xm = "";

        /// <summary>
        /// Indexed by the INSTRUCTIONS_ constants below, so the order of these strings must match
        /// their values.
        /// </summary>
        private string[] _instructions = new string[] { "Update files are successfully copied to the device and you can now proceed with the update.\r\n\r\nEject the AdvancedSenseXM " +
            "from your computer by going to the Windows Task Bar on your PC and right clicking on the USB Icon. Select the option to Eject Mass Storage in FS Mode. Then remove the USB cable " +
            "between the AdvancedSense XM and your PC.\r\n\r\nClick OK when completed.",
            // 1
            "Ready to update.\r\n\r\nOn the AdvancedSenseXM, use the MENU to navigate to the SERVICE screen. Tap the WolfHead Icon four (4) times until a numeric keypad appears. Enter the code " +
            "9876 on the keypad and press the ENTER key. \r\n\r\nIMPORTANT: During the update, please keep your AdvancedSenseXM plugged in to power and DO NOT POWER IT OFF during the update. " +
            "If you allow the unit to power down during the update, you may need to send your unit back for repair.\r\n\r\nFollow " +
            "directions on the AdvancedSense XM screen to complete the update.",
            // 2
            "The AdvancedSense XM is still connected to your PC. Please disconnect and unplug the AdvancedSenseXM USB Cable before continuing.",
            // 3
           "The selected ZIP file does not contain the proper firmware updates.",
           // 4
            "Unable to complete the update, please contact PrineRex support for more information."};

        /// <summary>
        /// Array indices into _instructions. The step numbers in the names do not follow array
        /// order: STEP3_STILL_CONNECTED is index 2 and STEP2 is index 1.
        /// </summary>
        public const int INSTRUCTIONS_STEP1 = 0;
        public const int INSTRUCTIONS_STEP2 = 1;
        public const int INSTRUCTIONS_STEP3_STILL_CONNECTED = 2;
        public const int INSTRUCTIONS_NOUPDATEFILES = 3;
        public const int INSTRUCTIONS_ERROR = 4;

        public UpdateForm(string xmdrive)
        {
            // Paths are built by plain concatenation (_xm + fi.Name), so this root must end with a
            // separator. For example, "E:\\" gives "E:\\name.bin".
            _xm = xmdrive;
            InitializeComponent();
            progressBar1.Visible = false;
            textBox1.Visible = false;
            labelUpdating.Visible = false;
        }

        // Button - Open ZIP file
        private void buttonOpen_Click(object sender, EventArgs e)
        {
            try
            {
                // Before opening a zip file, clear out any old files from the temporary directory we'll use
                string updateFileDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                // Staging folder for extracted update files. Its top-level files are deleted each
                // time so files from an earlier archive are not picked up or counted.
                updateFileDirectory += "\\AXM";
                Directory.CreateDirectory(updateFileDirectory);
                DirectoryInfo di = new DirectoryInfo(updateFileDirectory);
                foreach (FileInfo fi in di.GetFiles())
                {
                    fi.Delete();
                }

                // Before opening a new zip file, clear out any old help files
                string helpFileDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                helpFileDirectory += "\\AXMHELP";
                Directory.CreateDirectory(helpFileDirectory);
                DirectoryInfo dih = new DirectoryInfo(helpFileDirectory);
                foreach (FileInfo fih in dih.GetFiles())
                {
                    fih.Delete();
                }

                // Clear old lists
                _binfilesToMove.Clear();
                _helpfilesToMove.Clear();

                // Ask for the ZIP file
                if (this.openFileDialogLoadZip.ShowDialog() == DialogResult.Cancel)
                {
                    // Cancel returns without the error box. The staging folders have already been
                    // emptied by this point.
                    return;
                }

                // Make sure we have a filename
                string filename = this.openFileDialogLoadZip.FileName;
                if (filename == null || filename.Length == 0)
                {
                    return;
                }

                // Open the zip
                using (var archive = SharpCompress.Archives.Zip.ZipArchive.Open(filename))
                {

                    // Extract it to our temporary locations
                    // Note - we don't need to worry about permissions on help files and IMG files because
                    // WinCE allows the copy between the hidden staging directory and real directory since
                    // they are in the same file partition.
                    foreach (var entry in archive.Entries)
                    {
                        // If put it in the help folder, else put it in the main.
                        if (entry.Key.ToLower().StartsWith("help/"))
                        {
                            entry.WriteToDirectory(helpFileDirectory);
                        }
                        else
                        {
                            entry.WriteToDirectory(updateFileDirectory);
                        }
                    }
                }

                // Look for the files in the temp directory that we expect. Make the bin files ready for moving.
                // Get files in our temp directory and find the readme and bin files
                string releaseNotes = "";
                DirectoryInfo di2 = new DirectoryInfo(updateFileDirectory);
                int count = 0;
                // Only the top level of the staging folder is scanned. A file whose name contains
                // "release" is taken as the notes and is never counted as a bin file. If several
                // match, the last one enumerated wins.
                foreach (FileInfo fi in di2.GetFiles())
                {
                    if (fi.Name.ToLower().Contains("release"))
                    {
                        // Open up the release notes and put them in the text box
                        releaseNotes = System.IO.File.ReadAllText(fi.FullName);
                        textBox1.Text = "Release Notes\r\n\r\n" + releaseNotes;
                        this.textBox1.ReadOnly = true;
                        this.textBox1.Visible = true;
                        this.textBox1.Select(0, 0);
                    }
                    else if (fi.Extension.ToLower().CompareTo(".bin") == 0 && fi.Name.ToLower().StartsWith("prinerex"))
                    {
                        _binfilesToMove.Add(fi);
                        // Counts only .bin files whose names carry the prefix tested above.
                        // Exactly 3 are required before copying starts.
                        count++;
                    }
                }

                // Look for the files in the help directory
                DirectoryInfo di3 = new DirectoryInfo(helpFileDirectory);
                foreach (FileInfo fi in di3.GetFiles())
                {
                    // Only .txt help files are queued. Other extracted help files stay in staging.
                    if (fi.Extension.ToLower().CompareTo(".txt") == 0)
                    {
                        _helpfilesToMove.Add(fi);
                    }
                }

                // Also reached when the notes file exists but is empty.
                if (releaseNotes.Length == 0)
                {
                    textBox1.Text = "Release Notes Unavailable";
                    this.textBox1.ReadOnly = true;
                    this.textBox1.Visible = true;
                }

                // We should have 3 bin files now
                if (count == 3)
                {
                    // Move all the update files from the temp directory to the root directory of AdvancedSenseXM
                    timerMoveFiles.Enabled = true;
                    // The copy runs on a later timer tick, after this click handler has returned.
                    // A count other than 3, or any exception caught below, falls through to the
                    // error box.
                    return;
                }
            }
            catch
            {
            }
            // Got a problem
            System.Windows.Forms.MessageBox.Show(_instructions[INSTRUCTIONS_NOUPDATEFILES], "Error",
                                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }

        /// <summary>
        /// Timer to move the files when the user presses OK
        /// </summary>
        private void timerMoveFiles_Tick(object sender, EventArgs e)
        {
            try
            {
                // Disabled first so the copy runs only once. buttonOpen stays disabled afterwards,
                // even after an error.
                timerMoveFiles.Enabled = false;
                buttonOpen.Enabled = false;
                this.labelUpdating.Visible = true;
                progressBar1.Visible = true;
                progressBar1.Value = 0;
                // Two steps per file, one before and one after each copy. For example, 3 bin and 4
                // help files give a maximum of 14. This overrides the designer value of 3.
                progressBar1.Maximum = (_binfilesToMove.Count * 2) + (_helpfilesToMove.Count * 2);
                // The copy runs on the UI thread, so DoEvents is what lets the label and bar
                // repaint.
                Application.DoEvents();

                for (int idx = 0; idx < _binfilesToMove.Count; idx++)
                {
                    progressBar1.Value++;
                    Application.DoEvents();

                    FileInfo fi = (FileInfo)_binfilesToMove[idx];
                    String destinationPath = _xm + fi.Name;
                    fi.CopyTo(destinationPath, true);

                    progressBar1.Value++;
                    Application.DoEvents();
                    // Each file adds a half-second pause. For example, 3 bin and 4 help files add
                    // 3.5 seconds.
                    System.Threading.Thread.Sleep(500);
                }

                // Make sure the help directory exists first.
                var helpFolder = new DirectoryInfo(_xm + "APPLICATIONDATA\\HELP");
                if (!helpFolder.Exists)
                {
                    helpFolder.Create();
                }
                for (int idx = 0; idx < _helpfilesToMove.Count; idx++)
                {
                    progressBar1.Value++;
                    Application.DoEvents();

                    FileInfo fi = (FileInfo)_helpfilesToMove[idx];
                    String destinationPath = _xm + "APPLICATIONDATA/HELP/" + fi.Name;
                    fi.CopyTo(destinationPath, true);

                    progressBar1.Value++;
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(500);
                }

                // Reached only if every copy succeeded. Any exception shows the error message
                // instead and skips the completion steps.
                this.timerCompleteUpdate.Enabled = true;
            }
            catch
            {
                // Got a problem
                System.Windows.Forms.MessageBox.Show(_instructions[INSTRUCTIONS_ERROR], "Error",
                                        MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Instructions to complete update after the files are moved.
        /// </summary>
        private void timerCompleteUpdate_Tick(object sender, EventArgs e)
        {
            // One-shot: disabled so the prompts are shown once.
            this.timerCompleteUpdate.Enabled = false;
            // Show help instructions - step #1
            if (DialogResult.Cancel == System.Windows.Forms.MessageBox.Show(_instructions[INSTRUCTIONS_STEP1], "Update",
                                                            MessageBoxButtons.OKCancel,
                                                            MessageBoxIcon.Information,
                                                            MessageBoxDefaultButton.Button1))
            {
                this.DialogResult = DialogResult.Cancel;
                return;
            }
            Application.DoEvents();

            // As long as the XM is connected, keep prompting. If user pressed cancel, then exit
            bool keepGoing = false;
            // Repeats while the drive root still exists, so the user must disconnect the
            // instrument or cancel. An exception while checking is treated as disconnected.
            do
            {
                try
                {
                    DirectoryInfo di = new DirectoryInfo(_xm);
                    if (di.Exists)
                    {
                        keepGoing = true;
                        // Show help instructions - step #2 - but its still connected
                        if (DialogResult.Cancel == System.Windows.Forms.MessageBox.Show(_instructions[INSTRUCTIONS_STEP3_STILL_CONNECTED], "Update",
                                                                        MessageBoxButtons.OKCancel,
                                                                        MessageBoxIcon.Stop))
                        {
                            this.DialogResult = DialogResult.Cancel;
                            return;
                        }
                    }
                    else
                    {
                        keepGoing = false;
                    }
                }
                catch
                {
                    keepGoing = false;
                }
            }
            while (keepGoing);

            // Show help instructions - step #2
            System.Windows.Forms.MessageBox.Show(_instructions[INSTRUCTIONS_STEP2], "Update", System.Windows.Forms.MessageBoxButtons.OK,
                                                          System.Windows.Forms.MessageBoxIcon.Information);
            // OK is reported only after the drive has gone and the final instructions have been
            // shown.
            this.DialogResult = DialogResult.OK;
        }
    }
}
