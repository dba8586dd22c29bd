using System;
using System.Windows.Forms;

namespace AdvancedSenseXMUtility
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application. "tips" updates the sensor tips ("tips factory"
        /// keeps a local copy instead); no argument runs the firmware update.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length > 0 && args[0] == "tips")
            {
                new UpdateSensorTips(args.Length > 1 && args[1] == "factory").ShowDialog();
                return;
            }

            string xmdrive;
            XMFileUtils.GetXMRoot(out xmdrive);
            if (xmdrive == null)
            {
                MessageBox.Show("The AdvancedSense XM was not found. Connect it to your PC with the USB cable and try again.",
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            new UpdateForm(xmdrive).ShowDialog();
        }
    }
}
