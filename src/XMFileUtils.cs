using System.IO;

namespace AdvancedSenseXMUtility
{
    /// <summary>
    /// Finds the AdvancedSense XM among the PC's drives.
    /// </summary>
    public static class XMFileUtils
    {
        /// <summary>
        /// The XM is the first ready drive whose root holds the device's APPLICATIONDATA folder.
        /// Returns that folder, for example "E:\\APPLICATIONDATA", and the drive root, ending with a
        /// separator, in xmdrive. Returns null, and xmdrive null, when no XM is connected.
        /// </summary>
        public static string GetXMRoot(out string xmdrive)
        {
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                if (!drive.IsReady)
                {
                    continue;
                }
                string root = drive.RootDirectory.FullName;
                // Mono gives mount points without the trailing separator.
                if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    root += Path.DirectorySeparatorChar;
                }
                if (Directory.Exists(root + "APPLICATIONDATA"))
                {
                    xmdrive = root;
                    return root + "APPLICATIONDATA";
                }
            }
            xmdrive = null;
            return null;
        }
    }
}
