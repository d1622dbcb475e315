// Stand-in for the maker's brirelio framework (brirelio.DataAcquisition): only the members that src/ uses.
using brirelio.DataParser;
using brirelio.DataReader;
using brirelio.Next.Log;
using System;
using System.Threading;

namespace brirelio.DataAcquisition
{
    public interface IRealtimeRecord
    {
        string JTH { get; }

        DateTime AcquiredTime { get; }

        string GetSendingString();

        string ToDebugString();
    }

    /// <summary>
    /// A record of the given job at the given time, or now when none is given.
    /// </summary>
    public abstract class RealtimeRecordBase : IRealtimeRecord
    {
        protected RealtimeRecordBase(string jth, DateTime? time)
        {
            JTH = jth;
            AcquiredTime = time ?? DateTime.Now;
        }

        public string JTH { get; }

        public DateTime AcquiredTime { get; }

        public abstract string GetSendingString();

        public abstract string ToDebugString();
    }

    /// <summary>
    /// What every acquirer offers: Start, Stop and the event of each record acquired.
    /// </summary>
    public abstract class RealtimeAcquirerBase<T> where T : IRealtimeRecord
    {
        public event EventHandler<T> OnRecordAcquired;

        public abstract void Start();

        public abstract void Stop();

        protected void raiseOnRecordAcquired(T record) => OnRecordAcquired?.Invoke(this, record);
    }

    /// <summary>
    /// Hands each item that the reader reads to the parser, and raises each record that the
    /// parser makes. An item that fails is reported to the logger and the next one is still read.
    /// </summary>
    public class RealtimeReadParseAcquirer<TRaw, T> : RealtimeAcquirerBase<T> where T : IRealtimeRecord
    {
        private readonly IDataReader<TRaw> _reader;
        private readonly ILogger _logger;

        public RealtimeReadParseAcquirer(IDataReader<TRaw> reader, RealtimeRawDataParserBase<TRaw, T> parser, ILogger logger = null)
        {
            _reader = reader;
            _logger = logger;
            parser.OnDataParsed += (s, e) => raiseOnRecordAcquired(e.ParsedData);
            _reader.OnDataRead += (s, item) =>
            {
                try
                {
                    parser.Parse(item);
                }
                catch (Exception ex)
                {
                    _logger?.Error("Parsing a message failed", ex);
                }
            };
        }

        public override void Start() => _reader.Start();

        public override void Stop() => _reader.Stop();
    }

    /// <summary>
    /// Raises the record of getNextRecord every interval (in milliseconds), from Start until Stop.
    /// </summary>
    public abstract class AcquirerSimulatorBase<T> : RealtimeAcquirerBase<T> where T : IRealtimeRecord
    {
        protected readonly string _jth;
        private readonly int _interval;
        private Timer _timer;

        protected AcquirerSimulatorBase(string jth, ILogger logger, int interval)
        {
            _jth = jth;
            _interval = interval;
        }

        public abstract string AcquirerName { get; }

        public abstract string AcquirerDescription { get; }

        protected abstract T getNextRecord();

        public override void Start() => _timer = new Timer(_ => raiseOnRecordAcquired(getNextRecord()), null, _interval, _interval);

        public override void Stop() => _timer?.Dispose();
    }
}
