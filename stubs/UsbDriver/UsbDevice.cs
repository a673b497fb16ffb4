// Stand-in for the USB target's device driver: the one device it finds is the simulated target,
// reached over the stand-in link (SimulatedTarget/TargetLink.cs).
using System;
using System.Collections.Generic;
using SimulatedTarget;

namespace UsbDriver
{
    public class UsbDeviceDescriptor
    {
        public ushort VendorId { get; internal set; }
        public ushort ProductId { get; internal set; }
        public string Name { get; internal set; }
        public string Location { get; internal set; }
    }

    public class UsbDevice
    {
        private const int EnumerationTimeout = 500;
        private readonly TargetLink link;

        private UsbDevice(TargetLink link)
        {
            this.link = link;
        }

        // The devices attached now
        public static List<UsbDeviceDescriptor> GetDevices()
        {
            List<UsbDeviceDescriptor> devices = new List<UsbDeviceDescriptor>();
            using (TargetLink link = new TargetLink())
            {
                try
                {
                    UsbDeviceDescriptor device = new UsbDeviceDescriptor();
                    ushort vendorId, productId;
                    string name;
                    link.Identify(EnumerationTimeout, out vendorId, out productId, out name);
                    device.VendorId = vendorId;
                    device.ProductId = productId;
                    device.Name = name;
                    device.Location = "USB#VID_" + vendorId.ToString("X4") + "&PID_" + productId.ToString("X4");
                    devices.Add(device);
                }
                catch (TimeoutException)
                {
                    // No device attached
                }
            }
            return devices;
        }

        public static UsbDevice Open(ushort vendorId, ushort productId)
        {
            foreach (UsbDeviceDescriptor device in GetDevices())
            {
                if (device.VendorId == vendorId && device.ProductId == productId)
                {
                    return new UsbDevice(new TargetLink());
                }
            }
            throw new InvalidOperationException("No USB device " + vendorId.ToString("X4") + ":" + productId.ToString("X4") + " is attached.");
        }

        public byte[] ReadMemory(ulong address, int length, int timeout)
        {
            return link.Read(address, length, timeout);
        }

        public void Close()
        {
            link.Dispose();
        }
    }
}
