// Stand-in for the maker's Alnotor.Warehouse device classes: a terminal with named fields, and their collection.
using System.Collections.Generic;

namespace Alnotor.Warehouse
{
    public class CurrentDeviceInfo
    {
        private readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public string DeviceId { get; set; }

        public void SetField(string name, object value)
        {
            fields[name] = value;
        }

        public object GetField(string name)
        {
            object value;
            return fields.TryGetValue(name, out value) ? value : null;
        }
    }

    public class DeviceInfoCollection : List<CurrentDeviceInfo>
    {
        public CurrentDeviceInfo FindByDeviceId(string deviceId)
        {
            return Find(device => device.DeviceId == deviceId);
        }
    }
}
