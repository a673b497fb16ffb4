// Stand-in for the Renesas HEW (High-performance Embedded Workshop) target server: a session with
// the simulated target, whose memory it reads over the stand-in link (SimulatedTarget/TargetLink.cs).
using System;
using SimulatedTarget;

namespace Renesas.Hew
{
    public class TargetServer
    {
        private const int ConnectTimeout = 1000;
        private TargetLink link;

        // Connects, and checks that a target answers.
        public void Connect()
        {
            link = new TargetLink();
            try
            {
                link.Read(0, 1, ConnectTimeout);
            }
            catch (TimeoutException)
            {
                Disconnect();
                throw new InvalidOperationException("The HEW target server finds no target.");
            }
        }

        public byte[] ReadMemory(ulong address, int length, int timeout)
        {
            return link.Read(address, length, timeout);
        }

        public void Disconnect()
        {
            if (link != null)
            {
                link.Dispose();
                link = null;
            }
        }
    }
}
