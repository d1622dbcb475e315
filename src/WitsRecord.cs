/*
 * Holds one WITS data frame for a job number: a dictionary that maps WITS codes, or column names
 * mapped by config, to string values, plus the base record's time. Values can be read by code or
 * by a configured data name through LorlatroDataInfoManager. GetSendingString turns the record
 * into a text block delimited by "&&" and "!!", and ToDebugString reuses it.
 */
using brirelio.DataAcquisition;
using brirelio.Next;
using System;
using System.Collections.Generic;
using System.Text;

namespace Lorlatro.DataAcquisition.WitsMessages
{
    /// <summary>
    /// WITS记录实体类
    /// </summary>
    public class WitsRecord : RealtimeRecordBase
    {
        /// <summary>
        /// Starts with an empty, mutable map that parsers and the simulator fill in afterward.
        /// </summary>
        internal WitsRecord(string jth, DateTime? time = null) : base(jth, time)
        {
            Data = new Dictionary<string, string>();
        }

        /// <summary>
        /// 构造实体类
        /// </summary>
        /// <param name="jth"></param>
        /// <param name="witsValues"></param>
        /// <param name="time"></param>
        public WitsRecord(string jth, Dictionary<string, string> witsValues, DateTime? time = null)
            : base(jth, time)
        {
            // The caller's dictionary is kept by reference, so later changes to it show up in the
            // record.
            Data = witsValues;
        }

        /// <summary>
        /// 数据点参数
        /// </summary>
        public IReadOnlyDictionary<string, string> DataPoints => Data;

        /// <summary>
        /// 尝试根据Wits代码获取实时值，如果不存在则返回null
        /// </summary>
        /// <param name="witsCode">字典name应该为4位的wits编号，或数据列名</param>
        /// <returns></returns>
        public bool TryGetDataValue(string witsCode,out string value)
        {
            return Data.TryGetValue(witsCode, out value);
        }
        
        /// <summary>
        /// 根据数据名获取数据，如果数据值不存在则返回null。
        /// 数据名应为数据信息配置文件中的DataName 属性值。
        /// </summary>
        /// <param name="dataName">数据名</param>
        public string this[string dataName]
        {
            get
            {
                // The data name is resolved to a data info whose Code is the dictionary key. An
                // unknown name, a null info or a missing code all give null.
                if (LorlatroDataInfoManager.TryGetDataInfoByName(dataName, out var dataInfo))
                {
                    if (dataInfo is null)
                    {
                        return null;
                    }
                    if (TryGetDataValue(dataInfo.Code,out var value)) 
                    {
                        return value;
                    }
                }
                return null;
            }
        }

        /// <inheritdoc/>
        public override string GetSendingString()
        {
            var newLine = Environment.NewLine;
            var sb = new StringBuilder("&&");
            sb.Append(LorlatroDataInfoManager.WellName.Code).Append(JTH).Append(newLine);
            sb.Append(LorlatroDataInfoManager.Time.Code).Append($"{AcquiredTime:yyyyMMddHHmmss}").Append(newLine);
            foreach (var item in Data)
            {
                sb.Append(item.Key).Append(item.Value).Append(newLine);
            }
            // Strips the final newline so the "!!" terminator sits directly after the last value.
            sb.RemoveLast(newLine);
            sb.Append("!!");
            return sb.ToString();
        }

        /// <inheritdoc/>
        public override string ToDebugString()
        {
            return GetSendingString();
        }

        /// <summary>
        /// DataPoints exposes this same instance read-only to outside code, while parsers write
        /// into it by key.
        /// </summary>
        internal Dictionary<string,string> Data { get; }
    }
}
