using System;
using Renesas.Hew;

namespace Caltalix.Windows.Communication
{
    /// <summary>
    /// A target reached through the HEW target server, which reads the target's memory.
    /// </summary>
    public class HEWServer : Target
    {
        private TargetServer server;

        protected override void Open()
        {
            server = new TargetServer();
            server.Connect();
        }

        protected override void Close()
        {
            if (server != null)
            {
                server.Disconnect();
            }
        }

        protected override byte[] Read(ulong address, int length, int waitTime)
        {
            return server.ReadMemory(address, length, waitTime);
        }
    }
}
