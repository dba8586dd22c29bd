// Stand-in for PrineRex's shared sensors library (com.PrineRex.Shared.Sensors): the cached list of
// sensors, read from sensors.txt in the stand-in cloud folder.
using System.Collections.Generic;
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
            foreach (KeyValuePair<int, string> sensor in SensorTipsCloud.ReadList("sensors.txt"))
            {
                _codes.Add(sensor.Key);
                if (!_names.ContainsKey(sensor.Key))
                {
                    _names.Add(sensor.Key, sensor.Value);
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
