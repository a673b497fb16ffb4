using System;
using System.IO.Ports;
using Caltalix.Windows.UCProbe.SharedData;

namespace Caltalix.Windows.Communication
{
    /// <summary>
    /// A target reached over RS-232: read requests written to the serial port, answers read from it.
    /// </summary>
    public class SerialTarget : Target
    {
        private SerialPort port;

        protected override void Open()
        {
            RS232Settings settings = Settings.Instance.CommSettings.CurrentRS232Settings;
            port = new SerialPort(settings.ComPort, int.Parse(settings.BaudRate), Parity.None, 8, StopBits.One);
            port.Open();
            port.DiscardInBuffer();
        }

        protected override void Close()
        {
            if (port != null)
            {
                port.Close();
            }
        }

        protected override byte[] Read(ulong address, int length, int waitTime)
        {
            port.Write(CreateRequest(address, length), 0, HeaderLength);
            byte[] answer = new byte[HeaderLength + length];
            port.ReadTimeout = waitTime;
            int count = 0;
            while (count < answer.Length)
            {
                count += port.Read(answer, count, answer.Length - count);
            }
            byte[] data = ParseAnswer(answer, count, address, length);
            if (data == null)
            {
                // Out of step with the target: drop what is left and let the next request start afresh
                port.DiscardInBuffer();
                throw new TimeoutException();
            }
            return data;
        }
    }
}
