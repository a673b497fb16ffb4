using System;
using System.Net;
using System.Net.Sockets;
using Caltalix.Windows.UCProbe.SharedData;

namespace Caltalix.Windows.Communication
{
    /// <summary>
    /// A target reached over TCP/IP: read requests in UDP datagrams to RemoteHost:RemotePort,
    /// or to the simulation on this machine.
    /// </summary>
    public class TCPTarget : Target
    {
        private const string SimulationHost = "127.0.0.1";
        private const int SimulationPort = 9930;

        private UdpClient client;

        protected override void Open()
        {
            TCPSettings settings = Settings.Instance.CommSettings.CurrentTCPSettings;
            bool simulation = settings.Simulation;
            RequestDelay = settings.WriteDelay;
            client = new UdpClient();
            // RemotePort is text, so int.Parse throws on a non-number; in simulation it is not
            // parsed at all.
            client.Connect(simulation ? SimulationHost : settings.RemoteHost, simulation ? SimulationPort : int.Parse(settings.RemotePort));
        }

        protected override void Close()
        {
            if (client != null)
            {
                client.Close();
            }
        }

        protected override byte[] Read(ulong address, int length, int waitTime)
        {
            client.Send(CreateRequest(address, length), HeaderLength);
            DateTime deadline = DateTime.Now.AddMilliseconds(waitTime);
            while (true)
            {
                int remaining = (int)(deadline - DateTime.Now).TotalMilliseconds;
                // Poll takes microseconds, hence the factor: 300 ms left becomes 300000.
                if (remaining <= 0 || !client.Client.Poll(remaining * 1000, SelectMode.SelectRead))
                {
                    throw new TimeoutException();
                }
                IPEndPoint sender = null;
                byte[] answer = client.Receive(ref sender);
                byte[] data = ParseAnswer(answer, answer.Length, address, length);
                if (data != null)
                {
                    return data;
                }
            }
        }
    }
}
