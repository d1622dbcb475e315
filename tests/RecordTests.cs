/*
 * Tests WitsStringToRecordParser and WitsRecord without any network. The parse helper collects
 * every record that one Parse call raises. Frames are cut from surrounding text, times and code
 * mappings are applied, the sending string round-trips, and the record indexer looks values up by
 * data name.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace Lorlatro.DataAcquisition.WitsMessages.Tests
{
    public class RecordTests
    {
        /// <summary>
        /// The base parse raises one record per frame through OnDataParsed and returns default, so
        /// the list holds exactly the frames' records.
        /// </summary>
        private static List<WitsRecord> parse(string text, WitsStringParserConfig config = null)
        {
            var records = new List<WitsRecord>();
            var parser = new WitsStringToRecordParser("J", config);
            parser.OnDataParsed += (s, e) => records.Add(e.ParsedData);
            parser.Parse(text);
            return records;
        }

        [Fact]
        public void Job3_ParseRaisesOneRecordPerFrame()
        {
            var config = new WitsStringParserConfig();
            config.GetWitsCode_NameDict()["0108"] = "BitDepth";

            // Trace: "noise", "between" and "tail" lie outside the &&…!! frames and are ignored.
            // The first frame has 0113 twice, with 2 and then 3, and only the later 3 is expected.
            var records = parse("noise&&\r\n0101W1\r\n010620240102030405\r\n01081.5\r\n01132\r\n01133\r\n!!between&&010620250102030405\n01089!!tail", config);

            Assert.Equal(2, records.Count);
            Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 5), records[0].AcquiredTime);
            Assert.Equal(new Dictionary<string, string> { ["BitDepth"] = "1.5", ["0113"] = "3" }, records[0].DataPoints);
            Assert.Equal(new DateTime(2025, 1, 2, 3, 4, 5), records[1].AcquiredTime);
            Assert.Equal(new Dictionary<string, string> { ["BitDepth"] = "9" }, records[1].DataPoints);
        }

        [Fact]
        public void FrameWithoutTimeLineIsStampedNow()
        {
            var before = DateTime.Now;

            // The frame has no 0106 line, so its time comes from DateTime.Now and must fall
            // between the two clock readings.
            var record = Assert.Single(parse("&&\r\n01081.5\r\n!!"));

            Assert.InRange(record.AcquiredTime, before, DateTime.Now);
        }

        [Fact]
        public void Job4_SendingStringFramesHeaderAndDataAndParsesBack()
        {
            var time = new DateTime(2024, 1, 2, 3, 4, 5);
            var record = new WitsRecord("J", new Dictionary<string, string> { ["0108"] = "1.5", ["0113"] = "2" }, time);
            var nl = Environment.NewLine;

            var text = record.GetSendingString();

            // Expected layout: "&&", 0101 plus JTH, 0106 plus the time as yyyyMMddHHmmss, then
            // each code and value, joined by Environment.NewLine and closed by "!!" with no
            // trailing newline.
            Assert.Equal($"&&0101J{nl}010620240102030405{nl}01081.5{nl}01132!!", text);
            // Parsing drops the two header lines, and with no config the codes stay as keys, so
            // the data points match the original.
            var again = Assert.Single(parse(text));
            Assert.Equal(time, again.AcquiredTime);
            Assert.Equal(record.DataPoints, again.DataPoints);
        }

        [Fact]
        public void Job5_IndexerLooksUpByDataName()
        {
            var record = new WitsRecord("J", new Dictionary<string, string> { ["0108"] = "1.5" });

            // "BitDepth" finds the value stored under 0108; "NoSuchName" and "HookLoad" are both
            // expected to give null rather than throw.
            Assert.Equal("1.5", record["BitDepth"]);
            Assert.Null(record["NoSuchName"]);
            Assert.Null(record["HookLoad"]);
        }
    }
}
