/*
 * Talks to the target over a serial port, or through the same path opened as a file when
 * SerialPort.Open throws IOException. A background thread copies each byte it reads into a shared
 * queue and pulses waiters. Read empties the queue, writes a request, then waits on the queue's
 * monitor until HeaderLength plus length bytes are there or the wait time is spent. Both threads
 * touch the queue only under its lock, and closing the stream ends the reader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Threading;
using Caltalix.Windows.UCProbe.SharedData;

namespace Caltalix.Windows.Communication
{
    /// <summary>
    /// A target reached over RS-232: read requests written to the serial port, answers read from it.
    /// </summary>
    public class SerialTarget : Target
    {
        private readonly Queue<byte> received = new Queue<byte>();
        private SerialPort port;
        private Stream stream;

        protected override void Open()
        {
            RS232Settings settings = Settings.Instance.CommSettings.CurrentRS232Settings;
            // BaudRate is a string, so a non-numeric value makes int.Parse throw FormatException
            // before any port is opened.
            port = new SerialPort(settings.ComPort, int.Parse(settings.BaudRate), Parity.None, 8, StopBits.One);
            try
            {
                port.Open();
                stream = port.BaseStream;
            }
            catch (IOException)
            {
                // A port without modem lines (a pseudo-terminal) is read and written as the device file it is
                port = null;
                // A buffer size of 1 keeps FileStream from holding bytes back in either direction.
                stream = new FileStream(settings.ComPort, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            }
            Thread reader = new Thread(ReceiveLoop);
            reader.IsBackground = true;
            // The stream goes in as an argument, so the loop keeps reading the stream of this Open
            // even if a later Open replaces the field.
            reader.Start(stream);
        }

        protected override void Close()
        {
            if (stream != null)
            {
                stream.Close();
            }
            if (port != null)
            {
                port.Close();
            }
        }

        protected override byte[] Read(ulong address, int length, int waitTime)
        {
            lock (received)
            {
                // Stale bytes from an earlier answer are dropped so the new answer starts at the
                // head of the queue.
                received.Clear();
            }
            stream.Write(CreateRequest(address, length), 0, HeaderLength);
            stream.Flush();
            byte[] answer = new byte[HeaderLength + length];
            DateTime deadline = DateTime.Now.AddMilliseconds(waitTime);
            lock (received)
            {
                while (received.Count < answer.Length)
                {
                    int remaining = (int)(deadline - DateTime.Now).TotalMilliseconds;
                    // Wait releases the lock and returns false on timeout; each chunk pulses, so
                    // the time left is worked out again every round: a 500 ms wait with a chunk at
                    // 200 ms next waits about 300 ms.
                    if (remaining <= 0 || !Monitor.Wait(received, remaining))
                    {
                        throw new TimeoutException();
                    }
                }
                for (int ii = 0; ii < answer.Length; ii++)
                {
                    answer[ii] = received.Dequeue();
                }
            }
            byte[] data = ParseAnswer(answer, answer.Length, address, length);
            if (data == null)
            {
                throw new TimeoutException();
            }
            return data;
        }

        // Keeps what the target sends until a read takes it
        private void ReceiveLoop(object portStream)
        {
            byte[] buffer = new byte[256];
            try
            {
                int count;
                while ((count = ((Stream)portStream).Read(buffer, 0, buffer.Length)) > 0)
                {
                    lock (received)
                    {
                        for (int ii = 0; ii < count; ii++)
                        {
                            received.Enqueue(buffer[ii]);
                        }
                        Monitor.PulseAll(received);
                    }
                }
            }
            catch (IOException)
            {
                // The port was closed
            }
            catch (ObjectDisposedException)
            {
                // The port was closed
            }
        }
    }
}
