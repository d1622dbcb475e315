/*
 * Base for acquirers that listen for Lorlatro reliable messages on a local IP and port and turn
 * the WITS text they carry into records of type T. The constructor builds the endpoint reader and
 * a WitsMessageParser around the supplied string parser, and passes the same logger to both.
 */
using brirelio.DataAcquisition;
using brirelio.DataParser;
using brirelio.DataReader;
using brirelio.DataReader.LorlatroMessage;
using brirelio.Next.Log;

namespace Lorlatro.DataAcquisition.WitsMessages
{
    /// <summary>
    /// T must implement IRealtimeRecord because both the read-parse base and WitsMessageParser are
    /// constrained to it.
    /// </summary>
    public abstract class LorlatroWitsMessageAcquirerBase<T> : RealtimeReadParseAcquirer<LorlatroReliableMessage, T> where T : IRealtimeRecord
    {
        /// <summary>
        /// Lorlatro Wits消息采集器基类构造函数
        /// </summary>
        /// <param name="jth">监听的作业号</param>
        /// <param name="localIP">监听IP</param>
        /// <param name="localPort">监听端口</param>
        /// <param name="witsStringParser"></param>
        /// <param name="logger">日志</param>
        public LorlatroWitsMessageAcquirerBase(string jth, string localIP, int localPort, WitsStringParserBase<T> witsStringParser, ILogger logger = null)
            : base(new LorlatroReliableMessageReader(new LorlatroReliableMessageReaderConfig(localIP, localPort), logger),
                  new WitsMessageParser<T>(jth, witsStringParser, logger)
                  ,logger)
        {

        }
    }
}
