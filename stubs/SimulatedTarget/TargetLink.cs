// The link from the device stand-ins below (J-Link probe, USB driver, HEW target server) to the
// simulated target (DemoTarget, Simulation/uC-Probe_WindowsDemo.exe), which answers read requests on UDP.
// The environment variable UCPROBE_TARGET (host:port, default localhost:9930) says where it listens.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace SimulatedTarget
{
    internal class TargetLink : IDisposable
    {
        private const int HeaderLength = 11;
        private readonly UdpClient client = new UdpClient();

        public TargetLink()
        {
            string[] setting = (Environment.GetEnvironmentVariable("UCPROBE_TARGET") ?? "localhost:9930").Split(':');
            client.Connect(setting[0], int.Parse(setting[1]));
        }

        // 'R', address, length -> 'A', address, length, bytes
        public byte[] Read(ulong address, int length, int timeout)
        {
            byte[] request = new byte[HeaderLength];
            request[0] = (byte)'R';
            BitConverter.GetBytes(address).CopyTo(request, 1);
            BitConverter.GetBytes((ushort)length).CopyTo(request, 9);
            byte[] answer = Exchange(request, timeout, 'A');
            if (answer.Length != HeaderLength + length || BitConverter.ToUInt64(answer, 1) != address)
            {
                throw new TimeoutException();
            }
            byte[] data = new byte[length];
            Array.Copy(answer, HeaderLength, data, 0, length);
            return data;
        }

        // 'I' -> 'I', vendor id, product id (2 bytes each), name
        public void Identify(int timeout, out ushort vendorId, out ushort productId, out string name)
        {
            byte[] answer = Exchange(new byte[] { (byte)'I' }, timeout, 'I');
            vendorId = BitConverter.ToUInt16(answer, 1);
            productId = BitConverter.ToUInt16(answer, 3);
            name = Encoding.UTF8.GetString(answer, 5, answer.Length - 5);
        }

        private byte[] Exchange(byte[] request, int timeout, char answerKind)
        {
            client.Send(request, request.Length);
            DateTime deadline = DateTime.Now.AddMilliseconds(timeout);
            while (true)
            {
                int remaining = (int)(deadline - DateTime.Now).TotalMilliseconds;
                if (remaining <= 0 || !client.Client.Poll(remaining * 1000, SelectMode.SelectRead))
                {
                    throw new TimeoutException("The simulated target does not answer.");
                }
                IPEndPoint sender = null;
                byte[] answer = client.Receive(ref sender);
                if (answer.Length > 0 && answer[0] == answerKind)
                {
                    return answer;
                }
            }
        }

        public void Dispose()
        {
            client.Close();
        }
    }
}
