using brirelio.Next.Log;
using System;
using System.Collections.Generic;

namespace Lorlatro.DataAcquisition.WitsMessages
{
    /// <summary>
    /// WITS字符串到记录的解析器
    /// </summary>
    public class WitsStringToRecordParser : WitsStringParserBase<WitsRecord>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="jth"></param>
        /// <param name="witsConfig">实体导入配置</param>
        /// <param name="logger"></param>
        public WitsStringToRecordParser(string jth, WitsStringParserConfig witsConfig = null, ILogger logger = null)
            : base(jth, witsConfig, logger)
        {
        }

        /// <summary>
        /// Each line is a four-character code followed by its value, e.g. "0105-3838.5" gives key
        /// "0105", value "-3838.5". Lines shorter than four characters make Substring throw.
        /// </summary>
        protected override void setPropValues(WitsRecord record, IEnumerable<string> allLines)
        {
            // 0105-3838.5
            // 0716KS81901
            foreach (var line in allLines)
            {
                var name = line.Substring(0, 4);
                // Without a config, or when the code has no mapping, the raw four-character code
                // stays as the key.
                if (_witsConfig?.GetWitsCode_NameDict().TryGetValue(name, out var code) ?? false)
                {//转换特定Wits号为列名
                    name = code;
                }
                // Everything after the code is the value and may be empty. Indexer assignment, so a
                // repeated code keeps the last value instead of throwing.
                record.Data[name] = line[4..];
            }
        }

        protected override WitsRecord createRecord(DateTime? time) => new WitsRecord(_jth, time);
    }
}
