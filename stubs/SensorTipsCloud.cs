// Stand-in for PrineRex's sensor tips cloud service (com.PrineRex.SensorTipsWeb), which cannot be
// reached here. It serves the categories and tips from a folder instead of the web.
using System;
using System.Collections.Generic;
using System.IO;

namespace com.PrineRex.SensorTipsWeb
{
    public class jCategory
    {
        public int CategoryID { get; set; }
        public string CategoryName { get; set; }
    }

    /// <summary>
    /// Reads the folder named by PRINEREX_CLOUD, else "cloud" beside the program.
    /// categories.txt holds one "ID,Name" a line; a tip is tips\CategoryID_SensorCode.html.
    /// A missing folder, categories.txt or tips folder throws, as an unreachable service would.
    /// </summary>
    public static class SensorTipsCloud
    {
        internal static string Folder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("PRINEREX_CLOUD");
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cloud");
                }
                return folder;
            }
        }

        /// <summary>
        /// Reads a list of one "number,name" a line from the folder, in order.
        /// </summary>
        internal static List<KeyValuePair<int, string>> ReadList(string file)
        {
            List<KeyValuePair<int, string>> list = new List<KeyValuePair<int, string>>();
            foreach (string line in File.ReadAllLines(Path.Combine(Folder, file)))
            {
                string[] parts = line.Split(new char[] { ',' }, 2);
                if (parts.Length == 2)
                {
                    list.Add(new KeyValuePair<int, string>(int.Parse(parts[0]), parts[1].Trim()));
                }
            }
            return list;
        }

        public static List<jCategory> GetCategories()
        {
            List<jCategory> categories = new List<jCategory>();
            foreach (KeyValuePair<int, string> category in ReadList("categories.txt"))
            {
                categories.Add(new jCategory { CategoryID = category.Key, CategoryName = category.Value });
            }
            return categories;
        }

        /// <summary>
        /// Returns the tip's HTML, or null when there is no tip for the pair. The last argument is
        /// passed on by the caller and not used here.
        /// </summary>
        public static string GetTip(int categoryID, int sensorCode, int option)
        {
            string tips = Path.Combine(Folder, "tips");
            if (!Directory.Exists(tips))
            {
                throw new IOException("The sensor tips service cannot be reached.");
            }
            string file = Path.Combine(tips, categoryID + "_" + sensorCode + ".html");
            if (!File.Exists(file))
            {
                return null;
            }
            return File.ReadAllText(file);
        }
    }
}
