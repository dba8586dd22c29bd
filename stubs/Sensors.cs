// Stand-in for PrineRex's shared sensors library (com.PrineRex.Shared.Sensors): the cached list of
// sensors, read from sensors.txt in the stand-in cloud folder.
using System.Collections.Generic;
using System.IO;
using com.PrineRex.SensorTipsWeb;

namespace com.PrineRex.Shared.Sensors
{
    public class Sensors
    {
        private List<int> _codes = new List<int>();
        private Dictionary<int, string> _names = new Dictionary<int, string>();

        /// <summary>
        /// Loads one "Code,Name" a line, in order. Repeated codes are kept in SensorCodes.
        /// </summary>
        public Sensors()
        {
            foreach (string line in File.ReadAllLines(Path.Combine(SensorTipsCloud.Folder, "sensors.txt")))
            {
                string[] parts = line.Split(new char[] { ',' }, 2);
                if (parts.Length == 2)
                {
                    int code = int.Parse(parts[0]);
                    _codes.Add(code);
                    if (!_names.ContainsKey(code))
                    {
                        _names.Add(code, parts[1].Trim());
                    }
                }
            }
        }

        public List<int> SensorCodes
        {
            get { return _codes; }
        }

        public string LookupSensorName(int code)
        {
            string name;
            _names.TryGetValue(code, out name);
            return name;
        }
    }
}
