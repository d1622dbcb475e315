/*
 * Adapts a WITS string parser to the realtime parser pipeline for Lorlatro reliable messages. The
 * Msg text of each message goes to the wrapped string parser, and records come back through that
 * parser's OnDataParsed event, which this class re-raises as its own. The subscription is made in
 * the constructor, so results the wrapped parser produces from any Parse call are forwarded.
 * WitsMessageToRecordParser fixes T to WitsRecord by supplying a WitsStringToRecordParser.
 */
using brirelio.DataAcquisition;
using brirelio.DataParser;
using brirelio.DataReader;
using brirelio.DataReader.LorlatroMessage;
using brirelio.Next.Log;
using System;

namespace Lorlatro.DataAcquisition.WitsMessages
{
    /// <summary>
    /// WITS消息(Sripe接口)解析器
    /// </summary>
    /// <typeparam name="T">数据实体类型</typeparam>
    public class WitsMessageParser<T> : RealtimeRawDataParserBase<LorlatroReliableMessage, T> where T : IRealtimeRecord
    {
        protected readonly WitsStringParserBase<T> _parser;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="jth"></param>
        /// <param name="witsStringParser">字符串解析器实体</param>
        /// <param name="logger"></param>
        public WitsMessageParser(string jth, WitsStringParserBase<T> witsStringParser, ILogger logger = null)
            : base(jth, logger)
        {
            // A null parser is rejected at once, because both the subscription and parse
            // dereference it.
            if (witsStringParser is null)
            {
                throw new ArgumentNullException(nameof(witsStringParser));
            }
            _parser = witsStringParser;
            //处理事件：字符串解析器解析到新数据后，生成自己消息的原始数据
            _parser.OnDataParsed += (s, e) =>
            {
                // Null results from the string parser are dropped instead of forwarded.
                if (e.ParsedData is null)
                {
                    return;
                }
                raiseOnDataParsed(e.ParsedData, false);
            };
        }

        protected override T parse(LorlatroReliableMessage rawdata)
        {
            _parser.Parse(rawdata.Msg);
            // The return value is always default (null for a reference T). Parsed records reach
            // consumers only through the event raised in the constructor's handler.
            return default;
        }
    }




    /// <summary>
    /// WITS消息(Sripe接口)解析器
    /// </summary>
    public class WitsMessageToRecordParser : WitsMessageParser<WitsRecord>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="jth"></param>
        /// <param name="witsStringConfig">实体导入配置</param>
        /// <param name="logger"></param>
        public WitsMessageToRecordParser(string jth, WitsStringParserConfig witsStringConfig = null, ILogger logger = null)
            : base(jth, new WitsStringToRecordParser(jth, witsStringConfig, logger), logger)
        {
        }
    }
}
