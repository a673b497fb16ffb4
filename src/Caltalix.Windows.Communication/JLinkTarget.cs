/*
 * Reads target memory through the static JLinkArm API of a J-Link probe: Open opens the probe,
 * sets its speed from the settings and calls Reset when ResetUponConnection is set, and Read fills
 * a new buffer with ReadMem.
 */
using System;
using Caltalix.Windows.UCProbe.SharedData;
using Segger.JLink;

namespace Caltalix.Windows.Communication
{
    /// <summary>
    /// A target reached through a J-Link debug probe, which reads the target's memory.
    /// </summary>
    public class JLinkTarget : Target
    {
        protected override void Open()
        {
            JLinkSettings settings = Settings.Instance.CommSettings.CurrentJLinkSettings;
            JLinkArm.Open();
            JLinkArm.SetSpeed(settings.Speed);
            if (settings.ResetUponConnection)
            {
                JLinkArm.Reset();
            }
        }

        protected override void Close()
        {
            JLinkArm.Close();
        }

        protected override byte[] Read(ulong address, int length, int waitTime)
        {
            byte[] data = new byte[length];
            // Any nonzero status from ReadMem, not only a timeout, becomes a TimeoutException.
            if (JLinkArm.ReadMem(address, length, data, waitTime) != 0)
            {
                throw new TimeoutException();
            }
            return data;
        }
    }
}
