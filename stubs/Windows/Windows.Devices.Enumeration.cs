/*
 * Stand-in for the Windows Runtime namespace Windows.Devices.Enumeration: the device look-up by class and the device
 * information it gives (id, enclosure panel, properties). No device is enumerated here, so a look-up completes with
 * an empty collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Windows.Foundation;

namespace Windows.Devices.Enumeration
{
    public enum DeviceClass
    {
        VideoCapture = 4,
    }

    public enum Panel
    {
        Front = 1,
        Back = 2,
    }

    public sealed class DeviceInformation
    {
        public string Id { get; }

        public EnclosureLocation EnclosureLocation { get; }

        public IReadOnlyDictionary<string, object> Properties { get; }

        public static IAsyncOperation<DeviceInformationCollection> FindAllAsync(DeviceClass deviceClass)
        {
            return new CompletedOperation<DeviceInformationCollection>(new DeviceInformationCollection(new List<DeviceInformation>()));
        }
    }

    public sealed class EnclosureLocation
    {
        public Panel Panel { get; }
    }

    public sealed class DeviceInformationCollection : ReadOnlyCollection<DeviceInformation>
    {
        internal DeviceInformationCollection(IList<DeviceInformation> devices) : base(devices)
        {
        }
    }
}
