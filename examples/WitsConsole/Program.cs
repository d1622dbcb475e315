/*
 * Picks an acquirer from the arguments, prints the debug string of each record it raises, and runs
 * until Ctrl+C. "<jth> sim" builds the simulator, and "<jth> <localIP> <localPort>" builds the
 * acquirer for that address. The record handler is attached before Start so no early record is
 * lost. Main then blocks on an event that only the Ctrl+C handler sets, and stops the acquirer
 * after it.
 */
using brirelio.DataAcquisition;
using brirelio.Next.Log;
using System;
using System.Threading;

namespace Lorlatro.DataAcquisition.WitsMessages.Examples
{
    /// <summary>
    /// Listens for WITS messages on an address, or runs the simulator, and prints each record.
    /// </summary>
    public static class Program
    {
        private class ConsoleLogger : ILogger
        {
            /// <summary>
            /// Writes only the exception's message, without its stack trace.
            /// </summary>
            public void Error(string message, Exception exception) => Console.Error.WriteLine($"{message}: {exception.Message}");
        }

        public static int Main(string[] args)
        {
            RealtimeAcquirerBase<WitsRecord> acquirer;
            if (args.Length == 2 && args[1] == "sim")
            {
                acquirer = new LorlatroWitsRecordAcquirerSimulator(args[0], new ConsoleLogger());
            }
            else if (args.Length == 3 && int.TryParse(args[2], out var port))
            {
                acquirer = new LorlatroWitsRecordAcquirer(args[0], args[1], port, null, new ConsoleLogger());
            }
            else
            {
                Console.Error.WriteLine("usage: WitsConsole <jth> <localIP> <localPort> | WitsConsole <jth> sim");
                return 1;
            }
            var stop = new ManualResetEventSlim();
            // Setting e.Cancel keeps Ctrl+C from ending the process, so Wait returns and Stop
            // still runs.
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            acquirer.OnRecordAcquired += (s, record) => Console.WriteLine(record.ToDebugString());
            acquirer.Start();
            stop.Wait();
            acquirer.Stop();
            return 0;
        }
    }
}
