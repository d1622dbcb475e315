/*
 * Holds the caller-filled map from WITS codes to column names.
 */
using System.Collections.Generic;

namespace Lorlatro.DataAcquisition.WitsMessages
{
    /// <summary>
    /// WITS字符串解析配置：WITS代码到列名的映射，由调用者填写
    /// </summary>
    public class WitsStringParserConfig
    {
        /// <summary>
        /// One dictionary per config, handed out by reference and compared ordinally, so "0108" and
        /// "108" are different keys.
        /// </summary>
        private readonly Dictionary<string, string> _witsCode_NameDict = new Dictionary<string, string>();

        /// <summary>
        /// WITS代码到列名的字典，每次返回同一个
        /// </summary>
        public Dictionary<string, string> GetWitsCode_NameDict() => _witsCode_NameDict;
    }
}
