/*
 * Provides two sources of WitsRecord values. The live acquirer listens for Lorlatro reliable
 * messages on a local endpoint and parses them with WitsMessageToRecordParser. With a null config,
 * WitsStringToRecordParser keeps the raw four-character WITS codes as keys instead of renaming
 * them. The simulator fabricates records without any network input.
 */
using brirelio.DataAcquisition;
using brirelio.DataParser;
using brirelio.DataReader;
using brirelio.DataReader.LorlatroMessage;
using brirelio.Next.Log;

namespace Lorlatro.DataAcquisition.WitsMessages
{
    /// <summary>
    /// Wits记录采集器
    /// </summary>
    public class LorlatroWitsRecordAcquirer : RealtimeReadParseAcquirer<LorlatroReliableMessage, WitsRecord>
    {

        /// <summary>
        /// Wits记录采集器构造函数
        /// </summary>
        /// <param name="jth"></param>
        /// <param name="localIP"></param>
        /// <param name="localPort"></param>
        /// <param name="witsStringParserConfig"></param>
        /// <param name="logger"></param>
        public LorlatroWitsRecordAcquirer(string jth, string localIP, int localPort, WitsStringParserConfig witsStringParserConfig = null, ILogger logger = null)
            : base(new LorlatroReliableMessageReader(new LorlatroReliableMessageReaderConfig(localIP, localPort), logger),
                  new WitsMessageToRecordParser(jth, witsStringParserConfig, logger)
                  , logger)
        {

        }
    }

    /// <summary>
    /// Wits记录采集器模拟测试
    /// </summary>
    public class LorlatroWitsRecordAcquirerSimulator : AcquirerSimulatorBase<WitsRecord>
    {
        /// <summary>
        /// Wits记录采集器模拟测试构造函数
        /// </summary>
        /// <param name="jTH"></param>
        /// <param name="logger"></param>
        public LorlatroWitsRecordAcquirerSimulator(string jTH,ILogger logger)
             :base(jTH, logger,5000)
        {

        }

        /// <summary>
        /// The name and the description are the same fixed text.
        /// </summary>
        public override string AcquirerName => "LorlatroWits模拟器";

        public override string AcquirerDescription => "LorlatroWits模拟器";

        /// <summary>
        /// Every call returns a new record that holds the same two fixed entries, stamped with the
        /// simulator's job number.
        /// </summary>
        protected override WitsRecord getNextRecord()
        {
            // No time is passed, so the record gets whatever time the base record assigns for
            // null.
            var record = new WitsRecord(_jth);
            record.Data.Add("0101", "模拟测试井1");
            // The literal text "jth" is stored here, not the _jth value.
            record.Data.Add("0102", "jth");
            return record;
        }
    }
}
