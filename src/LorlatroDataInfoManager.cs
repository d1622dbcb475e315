/*
 * Loads a table of data names and their four-digit WITS codes from LorlatroDataInfo.xml in the
 * application's base directory, the first time the manager is used. Each child element of the root
 * gives one entry from its DataName and Code attributes, keyed by DataName. WellName and Time read
 * fixed entries, and TryGetDataInfoByName reads any entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Lorlatro.DataAcquisition.WitsMessages
{
    /// <summary>
    /// 数据信息：数据名及其WITS代码
    /// </summary>
    public class LorlatroDataInfo
    {
        /// <summary>
        /// 数据名
        /// </summary>
        public string DataName { get; set; }

        /// <summary>
        /// 4位WITS代码
        /// </summary>
        public string Code { get; set; }
    }

    /// <summary>
    /// 数据信息管理：首次使用时读取程序目录下的 LorlatroDataInfo.xml
    /// </summary>
    public static class LorlatroDataInfoManager
    {
        /// <summary>
        /// A missing file, an element without DataName (a null key), or two elements with the same
        /// DataName makes this initializer throw, so the first use of the class fails with a
        /// TypeInitializationException.
        /// </summary>
        private static readonly Dictionary<string, LorlatroDataInfo> _dataInfos = XDocument
            .Load(Path.Combine(AppContext.BaseDirectory, "LorlatroDataInfo.xml")).Root.Elements()
            .Select(e => new LorlatroDataInfo { DataName = (string)e.Attribute("DataName"), Code = (string)e.Attribute("Code") })
            .ToDictionary(i => i.DataName);

        /// <summary>
        /// 井名
        /// </summary>
        public static LorlatroDataInfo WellName => _dataInfos["WellName"];

        /// <summary>
        /// 时间
        /// </summary>
        public static LorlatroDataInfo Time => _dataInfos["Time"];

        /// <summary>
        /// 根据数据名获取数据信息
        /// </summary>
        public static bool TryGetDataInfoByName(string dataName, out LorlatroDataInfo dataInfo)
        {
            // An unknown name gives false and a null dataInfo; a null name throws
            // ArgumentNullException.
            return _dataInfos.TryGetValue(dataName, out dataInfo);
        }
    }
}
