/*
 * Drives acquirers end to end over loopback UDP. freePort finds an unused port, send posts text as
 * one datagram, and firstRecord starts an acquirer, sends, and awaits its first record. The tests
 * check a mapped and an unmapped code, a failed message that is logged without stopping later
 * ones, a caller's own record and parser type, and the simulator's timed record.
 */
using brirelio.DataAcquisition;
using brirelio.Next.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Lorlatro.DataAcquisition.WitsMessages.Tests
{
    public class AcquirerTests
    {
        /// <summary>
        /// Keeps only the exceptions so a test can count the errors reported.
        /// </summary>
        private class ListLogger : ILogger
        {
            public List<Exception> Errors { get; } = new List<Exception>();

            public void Error(string message, Exception exception) => Errors.Add(exception);
        }

        private class DepthRecord : RealtimeRecordBase
        {
            public DepthRecord(string jth, DateTime? time) : base(jth, time) { }

            public string BitDepth { get; set; }

            public override string GetSendingString() => BitDepth;

            public override string ToDebugString() => BitDepth;
        }

        private class DepthParser : WitsStringParserBase<DepthRecord>
        {
            public DepthParser(string jth) : base(jth, null, null) { }

            /// <summary>
            /// Single throws unless the frame has exactly one 0108 line; [4..] drops the four-digit
            /// code, so "0108777" gives "777".
            /// </summary>
            protected override void setPropValues(DepthRecord record, IEnumerable<string> allLines)
                => record.BitDepth = allLines.Single(l => l.StartsWith("0108"))[4..];

            /// <summary>
            /// Passes on the frame's time; a null time makes RealtimeRecordBase stamp the record
            /// with DateTime.Now.
            /// </summary>
            protected override DepthRecord createRecord(DateTime? time) => new DepthRecord(_jth, time);
        }

        private class DepthAcquirer : LorlatroWitsMessageAcquirerBase<DepthRecord>
        {
            /// <summary>
            /// The record's JTH comes from the parser's "J2", not from the acquirer's argument.
            /// </summary>
            public DepthAcquirer(int port) : base("J2", "127.0.0.1", port, new DepthParser("J2")) { }
        }

        /// <summary>
        /// Binding to port 0 lets the system choose a free port; the probe is disposed on return,
        /// so the acquirer can bind that port.
        /// </summary>
        private static int freePort()
        {
            using var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            return ((IPEndPoint)probe.Client.LocalEndPoint).Port;
        }

        private static void send(int port, string text)
        {
            using var client = new UdpClient();
            var bytes = Encoding.UTF8.GetBytes(text);
            client.Send(bytes, bytes.Length, new IPEndPoint(IPAddress.Loopback, port));
        }

        /// <summary>
        /// TrySetResult keeps only the first record and ignores later ones. WaitAsync throws a
        /// TimeoutException after timeoutMs, and the finally block stops the acquirer even then.
        /// </summary>
        private static async Task<T> firstRecord<T>(RealtimeAcquirerBase<T> acquirer, Action afterStart, int timeoutMs = 5000) where T : IRealtimeRecord
        {
            var got = new TaskCompletionSource<T>();
            acquirer.OnRecordAcquired += (s, r) => got.TrySetResult(r);
            acquirer.Start();
            try
            {
                // Sending only after Start means the listener is already bound when the datagrams
                // arrive.
                afterStart();
                return await got.Task.WaitAsync(TimeSpan.FromMilliseconds(timeoutMs));
            }
            finally
            {
                acquirer.Stop();
            }
        }

        [Fact]
        public async Task Job1_AcquirerRaisesRecordPerMessageAndLogsBadOne()
        {
            var config = new WitsStringParserConfig();
            // Only 0108 is mapped, so 0113 is expected under its bare code.
            config.GetWitsCode_NameDict()["0108"] = "BitDepth";
            var logger = new ListLogger();
            var port = freePort();
            var acquirer = new LorlatroWitsRecordAcquirer("J1", "127.0.0.1", port, config, logger);

            var record = await firstRecord(acquirer, () =>
            {
                // This frame's only line is "01", and the test expects it to give one logged error
                // while the next datagram still gives a record.
                send(port, "&&\r\n01\r\n!!");
                // Trace: 0101W1 is dropped as the well name; 010620240102030405 gives 2024-01-02
                // 03:04:05; 01081234.5 gives BitDepth "1234.5"; 01135.5 gives "0113" = "5.5".
                send(port, "&&\r\n0101W1\r\n010620240102030405\r\n01081234.5\r\n01135.5\r\n!!");
            });

            Assert.Equal("J1", record.JTH);
            Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 5), record.AcquiredTime);
            Assert.Equal("1234.5", record.DataPoints["BitDepth"]);
            Assert.Equal("5.5", record.DataPoints["0113"]);
            Assert.Single(logger.Errors);
        }

        [Fact]
        public async Task Job2_CallersOwnRecordTypeIsAcquired()
        {
            var port = freePort();
            // The lines are split by a bare LF, with no CR and no newline after && or before !!.
            var record = await firstRecord(new DepthAcquirer(port), () => send(port, "&&010620240102030405\n0108777!!"));

            Assert.Equal("J2", record.JTH);
            Assert.Equal("777", record.BitDepth);
        }

        [Fact]
        public async Task Job6_SimulatorRaisesRecordWithinInterval()
        {
            // No datagram is sent, and the timeout is raised to 7500 ms to allow for the
            // simulator's interval.
            var record = await firstRecord(new LorlatroWitsRecordAcquirerSimulator("J6", null), () => { }, 7500);

            Assert.Equal("J6", record.JTH);
            Assert.True(record.TryGetDataValue("0101", out _));
            Assert.True(record.TryGetDataValue("0102", out _));
        }
    }
}
