// Stand-in for the maker's brirelio framework (brirelio.DataParser): only the members that src/ uses.
using brirelio.DataAcquisition;
using brirelio.Next.Log;
using System;

namespace brirelio.DataParser
{
    public class DataParsedEventArgs<T> : EventArgs
    {
        public DataParsedEventArgs(T parsedData) => ParsedData = parsedData;

        public T ParsedData { get; }
    }

    /// <summary>
    /// Turns raw data into records and raises each through OnDataParsed.
    /// </summary>
    public abstract class RealtimeRawDataParserBase<TRaw, T> where T : IRealtimeRecord
    {
        protected readonly string _jth;

        protected RealtimeRawDataParserBase(string jth, ILogger logger) => _jth = jth;

        public event EventHandler<DataParsedEventArgs<T>> OnDataParsed;

        /// <summary>
        /// Parses the raw data and raises the result unless it is null.
        /// </summary>
        public void Parse(TRaw rawdata)
        {
            var record = parse(rawdata);
            if (record is not null)
            {
                raiseOnDataParsed(record, false);
            }
        }

        protected abstract T parse(TRaw rawdata);

        protected void raiseOnDataParsed(T record, bool flag) => OnDataParsed?.Invoke(this, new DataParsedEventArgs<T>(record));
    }
}
