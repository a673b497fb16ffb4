// Stand-in for the embedded target (a device running uC/OS with uC/Probe's target code).
// It holds a memory image whose variables change over time (each variable, once read, rises and
// falls between 0 and 100 at its own pace) and answers read requests: 'R', address (8 bytes),
// length (2 bytes) -> 'A', address, length, the bytes; 'I' -> 'I', vendor id, product id, name.
// On UDP port 9930 (--port N for another) and, with --serial DEVICE [--baud RATE], on that serial port.
// --big-endian stores the variables most significant byte first.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DemoTarget
{
    public static class Program
    {
        private const ushort VendorId = 0xFFFE;
        private const ushort ProductId = 0x0001;
        private const string DeviceName = "uC/Probe demo target";
        private const int HeaderLength = 11;

        private static readonly Dictionary<ulong, byte> memory = new Dictionary<ulong, byte>();
        private static readonly Dictionary<ulong, int> variables = new Dictionary<ulong, int>();
        private static readonly DateTime start = DateTime.Now;
        private static bool bigEndian;

        public static void Main(string[] args)
        {
            int port = 9930;
            string serialDevice = null;
            int baudRate = 115200;
            for (int ii = 0; ii < args.Length; ii++)
            {
                switch (args[ii])
                {
                    case "--port": port = int.Parse(args[++ii]); break;
                    case "--serial": serialDevice = args[++ii]; break;
                    case "--baud": baudRate = int.Parse(args[++ii]); break;
                    case "--big-endian": bigEndian = true; break;
                }
            }
            if (serialDevice != null)
            {
                Thread serial = new Thread(delegate() { ServeSerial(serialDevice, baudRate); });
                serial.IsBackground = true;
                serial.Start();
            }
            Thread udp = new Thread(delegate() { ServeUdp(port); });
            udp.IsBackground = true;
            udp.Start();
            Console.WriteLine("Demo target: UDP port " + port + (serialDevice != null ? ", serial port " + serialDevice : ""));
            while (true)
            {
                Thread.Sleep(50);
                lock (memory)
                {
                    foreach (KeyValuePair<ulong, int> variable in variables)
                    {
                        Store(variable.Key, variable.Value);
                    }
                }
            }
        }

        // The value of the variable at that address now
        private static uint Wave(ulong address)
        {
            ulong hash = address * 2654435761UL;
            double period = 2 + hash % 9;
            double phase = (hash >> 8) % 360 * Math.PI / 180;
            return (uint)Math.Round(50 + 50 * Math.Sin(2 * Math.PI * (DateTime.Now - start).TotalSeconds / period + phase));
        }

        // Writes the variable's value now into the memory image
        private static void Store(ulong address, int length)
        {
            uint value = Wave(address);
            for (int ii = 0; ii < length; ii++)
            {
                int shift = 8 * (bigEndian ? length - 1 - ii : ii);
                memory[address + (ulong)ii] = shift < 32 ? (byte)(value >> shift) : (byte)0;
            }
        }

        // Reads the memory image; a variable read for the first time starts to change from then on
        private static byte[] ReadMemory(ulong address, int length)
        {
            byte[] data = new byte[length];
            lock (memory)
            {
                if (!variables.ContainsKey(address))
                {
                    variables[address] = length;
                    Store(address, length);
                }
                for (int ii = 0; ii < length; ii++)
                {
                    byte value;
                    // Bytes that no variable has ever written read as zero in this stub, whereas a
                    // real target returns whatever its memory holds at that address.
                    memory.TryGetValue(address + (ulong)ii, out value);
                    data[ii] = value;
                }
            }
            return data;
        }

        private static byte[] Answer(byte[] request)
        {
            if (request.Length == HeaderLength && request[0] == 'R')
            {
                ulong address = BitConverter.ToUInt64(request, 1);
                int length = BitConverter.ToUInt16(request, 9);
                byte[] answer = new byte[HeaderLength + length];
                request.CopyTo(answer, 0);
                answer[0] = (byte)'A';
                ReadMemory(address, length).CopyTo(answer, HeaderLength);
                return answer;
            }
            if (request.Length == 1 && request[0] == 'I')
            {
                List<byte> answer = new List<byte>();
                answer.Add((byte)'I');
                answer.AddRange(BitConverter.GetBytes(VendorId));
                answer.AddRange(BitConverter.GetBytes(ProductId));
                answer.AddRange(Encoding.UTF8.GetBytes(DeviceName));
                return answer.ToArray();
            }
            return null;
        }

        private static void ServeUdp(int port)
        {
            UdpClient server = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            while (true)
            {
                IPEndPoint client = null;
                byte[] request = server.Receive(ref client);
                byte[] answer = Answer(request);
                if (answer != null)
                {
                    server.Send(answer, answer.Length, client);
                }
            }
        }

        private static void ServeSerial(string device, int baudRate)
        {
            Stream port;
            try
            {
                SerialPort serialPort = new SerialPort(device, baudRate, Parity.None, 8, StopBits.One);
                serialPort.Open();
                port = serialPort.BaseStream;
            }
            catch (IOException)
            {
                // A port without modem lines (a pseudo-terminal) is read and written as the device file it is
                port = new FileStream(device, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            }
            while (true)
            {
                byte[] request = new byte[HeaderLength];
                int kind = port.ReadByte();
                if (kind < 0)
                {
                    return;
                }
                request[0] = (byte)kind;
                int length = request[0] == 'R' ? HeaderLength : 1;
                for (int count = 1; count < length; )
                {
                    count += port.Read(request, count, length - count);
                }
                byte[] answer = Answer(length == HeaderLength ? request : new byte[] { request[0] });
                if (answer != null)
                {
                    port.Write(answer, 0, answer.Length);
                    port.Flush();
                }
            }
        }
    }
}
