using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using com.PrineRex.SensorTipsWeb;


namespace AdvancedSenseXMUtility
{
    /// <summary>
    /// Converts Sensor Tips to Bitmap files and writes them to the AdvancedSense XM drive.
    /// This is done by creating an HTML page and using Prinerex's HTMLtoImage utility to convert
    /// to a bitmap.
    /// </summary>
    public partial class UpdateSensorTips : Form
    {
        private string _AdvancedSenseXMRoot;
        /// <summary>
        /// Set only in factory mode. When set, images go here instead of the device drive.
        /// </summary>
        private string _LocalFolder;
        private bool _factory;
        private List<jCategory> _categories;
        /// <summary>
        /// Index into _sensorsToLoad. Each timerDoTransfer tick handles one sensor across every
        /// category.
        /// </summary>
        private int _sensorListCounter;
        private List<int> _sensorsToLoad;
        /// <summary>
        /// Totals across all ticks. More than 50 errors stops the whole run.
        /// </summary>
        private int _errorCount;
        private int _successCount;

        public const int MAXWIDTH = 300;  // For a 400x600: 318x500 is safe. 
        public const int MAXHEIGHT = 5000;

        /// <summary>
        /// Names of the hidden HTML controls added to Controls. DeleteHTMLControls removes them at
        /// the start of the next tick.
        /// </summary>
        private List<string> _LastControlNames = new List<string>();

        public UpdateSensorTips(bool factory)
        {
            _factory = factory;
            InitializeComponent();
            // Work starts on the first timer tick, once the form is running rather than inside the
            // constructor.
            timerInit.Enabled = true;
            progressBar1.Visible = false;
            buttonClose.Enabled = false;
            labelData.Text = "";
        }

        public bool Factory
        {
            get { return _factory; }
            set { _factory = value; }
        }

        /// <summary>
        /// Find the AdvancedSense XM drive as well as a local drive on the PC
        /// </summary>
        private void timerInit_Tick(object sender, EventArgs e)
        {
            this.timerInit.Enabled = false;

            // Create an HTMLcontrol that we can use to compute the size of the HTML being passed.
            CreateHTMLControl();

            // Get the drive we'll use to get the sensor tips.
            if (_factory)
            {
                // We'll save this to a folder in our own Documents folder
                // Factory mode saves images under the user's Documents folder. The folder is
                // created up front.
                string ourTempPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "\\AdvancedSenseXM\\SDCARD\\APPLICATIONDATA\\SensorTips\\";
                this._LocalFolder = ourTempPath;
                System.IO.Directory.CreateDirectory(ourTempPath);
            }

            // Save to the device drive
            string strExtra;
            this._AdvancedSenseXMRoot = XMFileUtils.GetXMRoot(out strExtra);
            // The transfer starts only when a drive root is found, in factory mode too. Otherwise
            // the status stays at its initial text and the close button stays disabled.
            if (this._AdvancedSenseXMRoot != null && this._AdvancedSenseXMRoot.Length > 1)
            {
                // Where we put the sensor tips
                this._AdvancedSenseXMRoot += "\\SensorTips\\";
                System.IO.Directory.CreateDirectory(this._AdvancedSenseXMRoot);
                this.labelStatus.Text = "Creating ....";
                this.timerStartTransfer.Enabled = true;
                return;
            }
        }

        private void timerDoTransfer_Tick(object sender, EventArgs e)
        {
            // Disabled on entry because this tick blocks while rendering. It is re-enabled at the
            // end with a 500 ms interval.
            this.timerDoTransfer.Enabled = false;

            // Delete the extraneous controls
            DeleteHTMLControls();

            try
            {
                // Get the cached sensors for this mine - no need to go to the cloud hundreds of times.
                com.PrineRex.Shared.Sensors.Sensors sensors = new com.PrineRex.Shared.Sensors.Sensors();

                // Finished after the last sensor. Returning here skips re-enabling the timer, so
                // no further ticks run.
                if (_sensorListCounter >= _sensorsToLoad.Count)
                {
                    this.progressBar1.Visible = false;
                    this.timerDoTransfer.Enabled = false;
                    this.buttonClose.Enabled = true;
                    this.buttonClose.Visible = true;
                    labelStatus.Text = "Complete.";
                    if (_errorCount > 0)
                    {
                        labelStatus.Text = "Complete but with " + _errorCount.ToString() +
                                           " error(s) and " + _successCount.ToString() + " successes.";
                    }
                    return;
                }

                // Process each category
                for (int categoryCounter = 0; categoryCounter < _categories.Count; categoryCounter++)
                {
                    // Get the weblink and download the contents
                    int SensorCode = _sensorsToLoad[_sensorListCounter];
                    jCategory category = _categories[categoryCounter];
                    // A null or empty tip is skipped and counted as neither error nor success.
                    string html = SensorTipsCloud.GetTip(category.CategoryID, SensorCode, 8);
                    progressBar1.Value = _sensorListCounter;
                    if (html != null && html.Length > 0)
                    {
                        // An exception for a single tip is counted as an error. The loop moves on to
                        // the next category.
                        try
                        {
                            // Create an HTMLcontrol that we can use to compute the size of the HTML being passed.
                            var htmlControl = CreateHTMLControl();
                            htmlControl.LoadHtml(html);
                            // The image name is the category name plus the sensor name.
                            string sensorName = category.CategoryName + " " + sensors.LookupSensorName(SensorCode);

                            // Delete the old one
                            FileInfo fi = new FileInfo((_LocalFolder ?? _AdvancedSenseXMRoot) + sensorName + ".bmp");
                            if (fi.Exists)
                            {
                                fi.Delete();
                            }
                            
                            // Convert to bitmap. Save the bitmap file in the root folder (normally made in the ctor)
                            if (_LocalFolder != null)
                            {
                                // The local folder takes precedence over the device drive.
                                htmlControl.ConvertHtmlToImage(_LocalFolder, sensorName, MAXWIDTH, MAXHEIGHT);
                            }
                            else if (_AdvancedSenseXMRoot != null)
                            {
                                htmlControl.ConvertHtmlToImage(_AdvancedSenseXMRoot, sensorName, MAXWIDTH, MAXHEIGHT);
                            }

                            // WAIT
                            int counter = 0;
                            // Polls every 100 ms up to 100 times, so about 10 seconds at most per
                            // tip on the UI thread. A timeout still in Neither counts in neither
                            // total.
                            do
                            {
                                System.Threading.Thread.Sleep(100);
                            }
                            while (++counter < 100 && htmlControl.WhatIsCompletedState == HtmlToImageControl.HtmlToImage.CompletedState.Neither);

                            // If error - log it
                            if (htmlControl.WhatIsCompletedState == HtmlToImageControl.HtmlToImage.CompletedState.Error)
                            {
                                _errorCount++;
                            }
                            if (htmlControl.WhatIsCompletedState == HtmlToImageControl.HtmlToImage.CompletedState.Success)
                            {
                                _successCount++;
                            }

                            // If we have too many error fail
                            if (_errorCount > 50)
                            {
                                // Triggered by the 51st error. The dialog result is set to Cancel
                                // and this tick does not re-enable the timer.
                                System.Windows.Forms.MessageBox.Show("The update is encountering too many errors and will now stop. Reboot your XM and try again or contact PrineRex Tech Support if the issue persists.",
                                                        "Error", MessageBoxButtons.OK,
                                                        MessageBoxIcon.Stop);
                                this.DialogResult = DialogResult.Cancel;
                                return;
                            }
                        }
                        catch
                        {
                            _errorCount++;
                        }
                    }
                }
                // Advanced after every category, or by the outer catch when a call fails, so the
                // next tick moves on to the next sensor.
                _sensorListCounter++;
            }
            catch
            {
                _errorCount++;
                _sensorListCounter++;
                System.Windows.Forms.MessageBox.Show("Error");
            }

            // Fetch next
            if (_factory)
            {
                labelData.Text = "Successful Conversions: " + _successCount.ToString() +
                    "\nErrors: " + _errorCount.ToString() +
                    "\nMemory: " + GC.GetTotalMemory(true).ToString();
            }
            // A 500 ms gap between sensors keeps the form responsive.
            timerDoTransfer.Interval = 500;
            this.timerDoTransfer.Enabled = true;
        }

        /// <summary>
        /// Starts the local timer that will call the web service.
        /// </summary>
        private void timerStartTransfer_Tick(object sender, EventArgs e)
        {
            this.timerStartTransfer.Enabled = false;
            try
            {
                // Get the cached sensors for this mine - no need to go to the cloud hundreds of times.
                _sensorsToLoad = new List<int>();
                com.PrineRex.Shared.Sensors.Sensors sensors = new com.PrineRex.Shared.Sensors.Sensors();
                // Duplicate sensor codes are dropped with order kept, so each sensor is fetched
                // once per category.
                foreach (int sensorcode in sensors.SensorCodes)
                {
                    if (!_sensorsToLoad.Contains(sensorcode))
                    {
                        _sensorsToLoad.Add(sensorcode);
                    }
                }

                // Call the web service to get the categories
                _categories = SensorTipsCloud.GetCategories();

                // Reset the id counter (used to cycle through the sensors
                // We'll update 1 sensor at a time.
                _sensorListCounter = 0;

                // Call the timer that actually does the calling to get the Sensor Tips from the service.
                // Save the data
                // We'll only do 1 sensor per tick so we leave time for the program to breathe and respond to buttons

                progressBar1.Maximum = _sensorsToLoad.Count();
                // The bar value is set to the sensor index at each tick, against a maximum equal
                // to the sensor count.
                progressBar1.Value = 0;
                progressBar1.Visible = true;
                this.timerDoTransfer.Enabled = true;
                this.labelStatus.Text = "Processing list of Sensor Tips...";

                if (_factory)
                {
                    this.labelStatus.Text = "Processing... local copy stored in \\My Documents\\AdvancedSense XM\\....";
                }

            }
            catch
            {
                // On failure the transfer timer is never started, so the close button stays
                // disabled.
                SetErrorCondition("Unable to get list of sensor tips.");
            }
        }

        private void SetErrorCondition(string text)
        {
            this.labelStatus.Text = text;
            this.labelStatus.ForeColor = Color.DarkRed;
            progressBar1.Visible = false;
        }


        /// <summary>
        /// Create the temporary HTML control that we'll use to compute the size of the display.
        /// It also gives us a convenient way to do the mapping from HTML to PixelMap
        /// </summary>
        /// <returns></returns>
        private HtmlToImageControl.HtmlToImage CreateHTMLControl()
        {
            // Create an HTMLcontrol that we can use to compute the size of the HTML being passed.
            var htmlControl = new HtmlToImageControl.HtmlToImage();
            // A unique name lets DeleteHTMLControls find this control in Controls later.
            string name = System.Guid.NewGuid().ToString();
            htmlControl.Location = new System.Drawing.Point(23, 117);
            htmlControl.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            htmlControl.Name = name;
            htmlControl.Size = new System.Drawing.Size(746, 234);
            htmlControl.Visible = false;  // Don't show it....
            this.Controls.Add(htmlControl);
            _LastControlNames.Add(name);
            
            return htmlControl;
        }

        /// <summary>
        /// Loops through all names inserted into the Controls collection and deletes them.
        /// </summary>
        private void DeleteHTMLControls()
        {
            // Loop thru and delete the control
            foreach (string name in _LastControlNames)
            {
                // Loop through and find it.
                int IndexToDelete = -1;
                for (int i = 0; i < this.Controls.Count; i++)
                {
                    Control c = this.Controls[i];
                    if (c.Name.CompareTo(name) == 0)
                    {
                        IndexToDelete = i;
                        break;
                    }
                }
                // Use the index. Remove before disposing: Dispose takes the control off the form
                // itself, and the index would then point at the next control.
                if (IndexToDelete >= 0 && IndexToDelete < this.Controls.Count)
                {
                    Control c = this.Controls[IndexToDelete];
                    this.Controls.RemoveAt(IndexToDelete);
                    c.Dispose();
                    c = null;
                }
            }

            // Cleared so the next tick starts with an empty list.
            _LastControlNames.Clear();

            // Force a GC
            GC.Collect();
            // Collects, waits for finalizers, then collects again so objects released by
            // finalizers are reclaimed as well.
            GC.WaitForPendingFinalizers();
            GC.Collect();
            GC.Collect();
        }

        private void UpdateSensorTips_FormClosing(object sender, FormClosingEventArgs e)
        {
            // If we are in here, the user has closed the form while the bitmaps are still trying
            // to be constructed. If we don't disable the timers, we'd have a
            // "floating form" while everything keeps going.
            this.timerDoTransfer.Enabled = false;
            // Stops further ticks once the form is closing.
            this.timerStartTransfer.Enabled = false;
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;

        }
    }
}
