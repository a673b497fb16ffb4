/*
 * Opens the USB device whose vendor and product IDs are in the settings, passes WriteDelay on as
 * RequestDelay, and forwards each memory read to the driver's ReadMemory. GetUsbDeviceInfo lists
 * what the driver finds, with IDs written as four hex digits, the form Open parses back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Caltalix.Windows.UCProbe.SharedData;
using UsbDriver;

namespace Caltalix.Windows.Communication
{
    /// <summary>
    /// A target reached over USB through its device driver.
    /// </summary>
    public class USBTarget : Target
    {
        private UsbDevice device;

        public class UsbDeviceInfo
        {
            private string vendorID;
            private string productID;
            private string friendlyName;
            private string physicalDeviceObjectName;

            public string VendorID
            {
                get { return vendorID; }
                set { vendorID = value; }
            }

            public string ProductID
            {
                get { return productID; }
                set { productID = value; }
            }

            public string FriendlyName
            {
                get { return friendlyName; }
                set { friendlyName = value; }
            }

            public string PhysicalDeviceObjectName
            {
                get { return physicalDeviceObjectName; }
                set { physicalDeviceObjectName = value; }
            }
        }

        // The devices that the USB driver finds
        public List<UsbDeviceInfo> GetUsbDeviceInfo()
        {
            List<UsbDeviceInfo> devices = new List<UsbDeviceInfo>();
            foreach (UsbDeviceDescriptor descriptor in UsbDevice.GetDevices())
            {
                UsbDeviceInfo info = new UsbDeviceInfo();
                // X4 gives four uppercase hex digits, e.g. 0x1A becomes 001A, which ushort.Parse
                // with NumberStyles.HexNumber reads back to the same value.
                info.VendorID = descriptor.VendorId.ToString("X4");
                info.ProductID = descriptor.ProductId.ToString("X4");
                info.FriendlyName = descriptor.Name;
                info.PhysicalDeviceObjectName = descriptor.Location;
                devices.Add(info);
            }
            return devices;
        }

        protected override void Open()
        {
            USBSettings settings = Settings.Instance.CommSettings.CurrentUSBSettings;
            RequestDelay = settings.WriteDelay;
            // IDs are read as bare hex: an empty string, the default, or a 0x prefix makes
            // ushort.Parse throw FormatException, and values above FFFF throw OverflowException.
            device = UsbDevice.Open(ushort.Parse(settings.VendorId, NumberStyles.HexNumber), ushort.Parse(settings.ProductId, NumberStyles.HexNumber));
        }

        protected override void Close()
        {
            if (device != null)
            {
                device.Close();
            }
        }

        protected override byte[] Read(ulong address, int length, int waitTime)
        {
            // Needs a completed Open; until then device is null.
            return device.ReadMemory(address, length, waitTime);
        }
    }
}
