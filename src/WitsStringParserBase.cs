using brirelio.DataAcquisition;
using brirelio.DataParser;
using brirelio.Next.Log;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Lorlatro.DataAcquisition.WitsMessages
{
    /// <summary>
    /// WITS字符串解析器基类：文本中每个 &amp;&amp; … !! 帧生成一条记录，并通过 OnDataParsed 事件发出
    /// </summary>
    /// <typeparam name="T">数据实体类型</typeparam>
    public abstract class WitsStringParserBase<T> : RealtimeRawDataParserBase<string, T> where T : IRealtimeRecord
    {
        /// <summary>
        /// 实体导入配置，可为null
        /// </summary>
        protected readonly WitsStringParserConfig _witsConfig;

        protected WitsStringParserBase(string jth, WitsStringParserConfig witsConfig, ILogger logger)
            : base(jth, logger)
        {
            _witsConfig = witsConfig;
        }

        /// <summary>
        /// Raises one record per frame and returns default. The time line gives the record's time;
        /// it and the well-name line are the header, and every other line goes to setPropValues.
        /// </summary>
        protected override T parse(string rawdata)
        {
            foreach (Match frame in Regex.Matches(rawdata, "&&(.*?)!!", RegexOptions.Singleline))
            {
                DateTime? time = null;
                var lines = new List<string>();
                foreach (var line in frame.Groups[1].Value.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (line.StartsWith(LorlatroDataInfoManager.Time.Code, StringComparison.Ordinal))
                    {
                        time = DateTime.ParseExact(line[4..], "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                    }
                    else if (!line.StartsWith(LorlatroDataInfoManager.WellName.Code, StringComparison.Ordinal))
                    {
                        lines.Add(line);
                    }
                }
                var record = createRecord(time);
                setPropValues(record, lines);
                raiseOnDataParsed(record, false);
            }
            return default;
        }

        /// <summary>
        /// 将数据行的值写入记录
        /// </summary>
        protected abstract void setPropValues(T record, IEnumerable<string> allLines);

        /// <summary>
        /// 创建指定时间的记录（无时间行时为null）
        /// </summary>
        protected abstract T createRecord(DateTime? time);
    }
}
