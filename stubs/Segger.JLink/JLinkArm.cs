// Stand-in for SEGGER's J-Link probe API (JLinkARM.dll): a probe attached to the simulated target,
// whose memory it reads over the stand-in link (SimulatedTarget/TargetLink.cs).
using System;
using SimulatedTarget;

namespace Segger.JLink
{
    public static class JLinkArm
    {
        private static TargetLink link;
        private static int speed;

        public static void Open()
        {
            Close();
            link = new TargetLink();
        }

        // kHz
        public static void SetSpeed(int speed)
        {
            JLinkArm.speed = speed;
        }

        // The simulated target has nothing to reset; the probe checks that it answers.
        public static void Reset()
        {
            link.Read(0, 1, 1000);
        }

        // Returns 0 when the bytes were read, -1 when the target did not answer.
        public static int ReadMem(ulong address, int length, byte[] buffer, int timeout)
        {
            try
            {
                link.Read(address, length, timeout).CopyTo(buffer, 0);
                return 0;
            }
            catch (TimeoutException)
            {
                return -1;
            }
        }

        public static void Close()
        {
            if (link != null)
            {
                link.Dispose();
                link = null;
            }
        }
    }
}
