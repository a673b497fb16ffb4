using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Caltalix.Windows.UCProbe.SharedData;
using Caltalix.Windows.UCProbe.SharedData.Communication;

namespace Caltalix.Windows.Communication
{
    /// <summary>
    /// A connection to the embedded target: reads the command cache's symbols from the target's memory.
    /// A read request asks for a number of bytes at an address; the target answers with them:
    /// request 'R', address (8 bytes), length (2 bytes); answer 'A', address, length, the bytes
    /// (address and length little-endian).
    /// </summary>
    public abstract class Target
    {
        public delegate void StatusMessageDelegate(string message);
        public delegate void StatusIconDelegate(bool connected);

        public const byte ReadRequest = (byte)'R';
        public const byte ReadAnswer = (byte)'A';
        /// <summary>
        /// 1 type byte + 8 address bytes + 2 length bytes.
        /// </summary>
        public const int HeaderLength = 11;
        /// <summary>
        /// Decode builds a 64-bit value, so at most 8 bytes are ever asked for one symbol.
        /// </summary>
        private const int MaxValueLength = 8;
        /// <summary>
        /// The automatic wait time is kept between these bounds in milliseconds.
        /// </summary>
        private const int MinAutomaticWaitTime = 50;
        private const int MaxAutomaticWaitTime = 3000;

        private StatusMessageDelegate statusMessage;
        private StatusIconDelegate statusIcon;
        private Thread readThread;
        /// <summary>
        /// Written by Stop on the caller's thread and read by the read thread.
        /// </summary>
        private volatile bool running;
        private bool? connected;
        /// <summary>
        /// Null while reads succeed; holds the last failure text otherwise.
        /// </summary>
        private string error;
        private long bytesRead;
        private long symbolsRead;
        private DateTime lastUpdateInfo;
        private DateTime lastSlowQueue;
        /// <summary>
        /// Smoothed round trip in milliseconds; 0 until the first answer or timeout.
        /// </summary>
        private double roundTrip;
        private int requestDelay;
        // Milliseconds to wait for an answer (worked out from the answers when automatic)
        private int waitTime;
        private bool automatic;

        /// <summary>
        /// The settings are read once here, so changing the wait time later has no effect on a
        /// target already created.
        /// </summary>
        protected Target()
        {
            Settings settings = Settings.Instance;
            waitTime = settings.CommSettings.WaitTime;
            automatic = settings.CommSettings.AutomaticWaitTime;
        }

        // Milliseconds between two requests
        protected int RequestDelay
        {
            get { return requestDelay; }
            set { requestDelay = value; }
        }

        public void SetStatusMessageDelegate(StatusMessageDelegate messageDelegate)
        {
            statusMessage = messageDelegate;
        }

        public void SetStatusIconDelegate(StatusIconDelegate iconDelegate)
        {
            statusIcon = iconDelegate;
        }

        public void Start()
        {
            // Any failure to open reaches the caller as a Win32Exception, so it needs to catch
            // only one type. Other exceptions get code -1 and keep their message.
            try
            {
                Open();
            }
            catch (Exception exception)
            {
                if (exception is Win32Exception)
                {
                    throw;
                }
                throw new Win32Exception(-1, exception.Message);
            }
            // Both timers start now, so the first throughput interval and the first slow-queue
            // wait count from the start.
            lastUpdateInfo = lastSlowQueue = DateTime.Now;
            running = true;
            readThread = new Thread(ReadLoop);
            // A background thread does not keep the process alive after the windows close.
            readThread.IsBackground = true;
            readThread.Start();
        }

        public void Stop()
        {
            // Closing the connection ends a read that waits for its answer; the read thread then ends.
            running = false;
            // running is cleared before closing. The exception the closed connection raises in
            // ReadCommand is then dropped instead of being reported as a lost connection.
            Close();
        }

        // The throughput since the last call, as the settings' display units say, or why nothing is read.
        public string GetUpdateInfo()
        {
            DateTime now = DateTime.Now;
            // The floor of 1 ms avoids a division by zero when two calls fall in the same clock
            // tick.
            double seconds = Math.Max((now - lastUpdateInfo).TotalSeconds, 0.001);
            // Exchange reads and resets each counter in one step against the read thread's
            // Interlocked.Add. The counters are reset even when the error is returned. Example:
            // 4000 bytes over 2 s gives "2000 bytes/sec".
            long bytes = Interlocked.Exchange(ref bytesRead, 0);
            long symbols = Interlocked.Exchange(ref symbolsRead, 0);
            lastUpdateInfo = now;
            if (error != null)
            {
                return error;
            }
            return Settings.Instance.CommSettings.DisplayUnits == UnitType.SYMBOLS
                ? Math.Round(symbols / seconds) + " symbols/sec"
                : Math.Round(bytes / seconds) + " bytes/sec";
        }

        // The unsigned integer that the bytes hold in the given byte order
        public static ulong Decode(byte[] data, ByteOrder byteOrder)
        {
            // An empty array gives 0. Example: { 0x12, 0x34 } is 0x3412 little-endian and 0x1234
            // big-endian.
            ulong value = 0;
            for (int ii = 0; ii < data.Length; ii++)
            {
                value |= (ulong)data[ii] << (8 * (byteOrder == ByteOrder.BigEndian ? data.Length - 1 - ii : ii));
            }
            return value;
        }

        public static byte[] CreateRequest(ulong address, int length)
        {
            // Example: address 0x20000010, length 4 gives 'R', 10 00 00 20 00 00 00 00, 04 00.
            byte[] request = new byte[HeaderLength];
            request[0] = ReadRequest;
            // BitConverter writes in the host's byte order, which gives the little-endian layout
            // on little-endian hosts.
            BitConverter.GetBytes(address).CopyTo(request, 1);
            // The length is cut to 16 bits; ReadCommand never asks for more than 8.
            BitConverter.GetBytes((ushort)length).CopyTo(request, 9);
            return request;
        }

        // The bytes of an answer to the request for length bytes at address, or null if it answers another request.
        public static byte[] ParseAnswer(byte[] answer, int count, ulong address, int length)
        {
            // count is the number of bytes received, not the buffer size. The header is read only
            // when count is exactly header plus length. The echoed address and length reject a
            // late answer to an earlier timed-out request, so it cannot set another symbol's
            // value.
            if (count != HeaderLength + length || answer[0] != ReadAnswer || BitConverter.ToUInt64(answer, 1) != address || BitConverter.ToUInt16(answer, 9) != length)
            {
                return null;
            }
            byte[] data = new byte[length];
            Array.Copy(answer, HeaderLength, data, 0, length);
            return data;
        }

        protected abstract void Open();

        protected abstract void Close();

        // Reads length bytes at address; throws TimeoutException when no answer comes within waitTime ms.
        protected abstract byte[] Read(ulong address, int length, int waitTime);

        private void ReadLoop()
        {
            while (running)
            {
                // The fast queue is read on every pass. The slow queue is added only once
                // SlowQueueUpdateRate seconds have passed since it was last added.
                List<SymbolCommand> commands = CommandCache.Instance.GetFastQueue();
                if ((DateTime.Now - lastSlowQueue).TotalSeconds >= Settings.Instance.CommSettings.SlowQueueUpdateRate)
                {
                    lastSlowQueue = DateTime.Now;
                    commands.AddRange(CommandCache.Instance.GetSlowQueue());
                }
                foreach (SymbolCommand command in commands)
                {
                    // Checked per command, so Stop does not wait for the rest of the list.
                    if (!running)
                    {
                        break;
                    }
                    ReadCommand(command);
                    if (RequestDelay > 0)
                    {
                        Thread.Sleep(RequestDelay);
                    }
                }
                if (commands.Count == 0)
                {
                    // Without this pause an empty cache would make the loop spin at full CPU.
                    Thread.Sleep(20);
                }
            }
        }

        private void ReadCommand(SymbolCommand command)
        {
            // A symbol of size 0 still reads one byte; sizes above 8 read only the first 8 bytes.
            int length = Math.Min(Math.Max(command.Symbol.Size, 1), MaxValueLength);
            // The automatic timeout is 4 times the smoothed round trip, kept within 50..3000 ms.
            // Examples: round trip 30 gives 120 ms; 0 at start gives 50 ms.
            int timeout = automatic ? (int)Math.Min(MaxAutomaticWaitTime, Math.Max(MinAutomaticWaitTime, 4 * roundTrip)) : waitTime;
            Stopwatch stopwatch = Stopwatch.StartNew();
            try
            {
                byte[] data = Read(command.Symbol.Address, length, timeout);
                // This is a moving average weighting the newest time by one quarter; the first
                // answer sets it directly. Example: 40 and a new 80 give 50.
                roundTrip = roundTrip == 0 ? stopwatch.ElapsedMilliseconds : (3 * roundTrip + stopwatch.ElapsedMilliseconds) / 4;
                command.SetValue(Decode(data, Settings.Instance.TargetSettings.ByteOrder));
                Interlocked.Add(ref bytesRead, length);
                Interlocked.Increment(ref symbolsRead);
                error = null;
                SetConnected(true);
            }
            catch (Exception exception)
            {
                // After Stop, the failure comes from closing the connection, so nothing is
                // reported.
                if (!running)
                {
                    return;
                }
                // Only timeouts and I/O or socket errors count as a lost connection; any other
                // exception leaves ReadLoop.
                if (!(exception is TimeoutException || exception is IOException || exception is System.Net.Sockets.SocketException))
                {
                    throw;
                }
                if (exception is TimeoutException)
                {
                    // A timeout takes about the full timeout, so the average rises and the next
                    // automatic wait grows. Example: 20 and an 80 ms timeout give 35.
                    roundTrip = (3 * roundTrip + stopwatch.ElapsedMilliseconds) / 4;
                }
                error = "No answer from the target within " + timeout + " ms";
                SetConnected(false);
            }
        }

        // Reports a change of the connection's state through the delegates that MainWindow set.
        private void SetConnected(bool nowConnected)
        {
            // connected starts as null, so the first result is always reported. After that only
            // changes are reported. Both delegates are called on the read thread.
            if (connected != nowConnected)
            {
                connected = nowConnected;
                if (statusIcon != null)
                {
                    statusIcon(nowConnected);
                }
                if (!nowConnected && statusMessage != null)
                {
                    statusMessage(error);
                }
            }
        }
    }
}
