/*
 * Checks that RawDataDAO.LoadData reads a raw price file into records ordered oldest first, and
 * that ProcessRawData writes a training file that ProcessedDataDAO loads back. Raw files come from
 * TempFolderTests.WriteRaw, whose Close and Day give each expected value. The output file is
 * checked both as plain lines and through ProcessedDataDAO.
 */
using System;
using System.Globalization;
using System.IO;
using DAO;
using Xunit;

namespace Financial_Forecasting.Tests
{
    /// <summary>
    /// Tests of RawDataDAO: loading a raw price file and turning it into a training file
    /// </summary>
    public class RawDataDAOTests : TempFolderTests
    {
        [Theory]
        [InlineData("")]
        [InlineData("de-DE")]   // a machine that writes 1,2 for 1.2
        public void LoadDataSortsRecordsOldestFirstWithTheirValues(string culture)
        {
            // An empty name gives the invariant culture and de-DE writes decimals with a comma, so
            // the values must parse the same whichever culture is current; Dispose puts the
            // culture back.
            CultureInfo.CurrentCulture = new CultureInfo(culture);
            var path = Path.Combine(Folder, "EURUSD.csv");
            File.WriteAllText(path, "Date,Open,High,Low,Close,Volume\r\n"
                + "2024-01-03,1.2,1.5,1.1,1.4,300\r\n"
                + "2024-01-02,1.1,1.4,1.0,1.2,200\r\n"
                + "2024-01-01,1.0,1.3,0.9,1.1,100\r\n");

            var rdd = new RawDataDAO().LoadData(path);

            Assert.Equal(3, rdd.RawRecords.Count);
            Assert.Equal(new[] { new DateTime(2024, 1, 1), new DateTime(2024, 1, 2), new DateTime(2024, 1, 3) },
                rdd.RawRecords.ConvertAll(r => r.Date));
            var last = rdd.RawRecords[2];
            Assert.Equal(new[] { 1.2, 1.5, 1.1, 1.4 }, new[] { last.OpenPrice, last.HighPrice, last.LowPrice, last.ClosePrice });
            Assert.Equal(300, last.Volume);
        }

        [Fact]
        public void IdIsTheBareFileName()
        {
            var path = WriteRaw("EURUSD.csv", 10);
            var ofName = Path.Combine(Folder, "out.csv");

            Assert.Equal("EURUSD", new RawDataDAO().LoadData(path).ID);
            new RawDataDAO().ProcessRawData(path, ofName, 1, 3, 1);
            Assert.Equal("EURUSD", File.ReadAllLines(ofName)[0]);
        }

        [Theory]
        [InlineData(1, 5, 5, "ClosePrice-0")]
        [InlineData(2, 5, 5, "ClosePrice-0")]
        [InlineData(3, 5, 5, "ROC-1")]     // type 3 starts at day 8 whatever numDaysBefore is
        [InlineData(4, 5, 4, "ROC-1")]
        [InlineData(6, 10, 13, "BB-Mid")]  // type 6 at day 20
        [InlineData(7, 3, 15, "Open-0")]
        [InlineData(8, 3, 12, "Open-0")]
        public void ProcessRawDataWritesAsManyRowsAsItsCountLineAndLoadsBack(int type, int numDaysBefore, int numInputs, string firstInput)
        {
            var ofName = Path.Combine(Folder, "out.csv");

            new RawDataDAO().ProcessRawData(WriteRaw("EURUSD.csv", 30), ofName, type, numDaysBefore, 2);

            var lines = File.ReadAllLines(ofName);
            // This is the index of the first row's day. With type 1 and numDaysBefore 5 it is 4,
            // so 30 - 2 - 4 = 24 rows; type 6 gives 30 - 2 - 20 = 8.
            var firstDay = type == 3 ? 8 : type == 6 ? 20 : numDaysBefore - 1;
            Assert.Equal(30 - 2 - firstDay, Convert.ToInt32(lines[1]));
            // Three lines come before the rows: ID, count and header.
            Assert.Equal(Convert.ToInt32(lines[1]), lines.Length - 3);
            var header = lines[2].Split(',');
            // The header adds Date, CurClosePrice, ActualClosePrice and the output column to the
            // inputs, so the first input name sits at index 3.
            Assert.Equal(numInputs + 4, header.Length);
            Assert.Equal(firstInput, header[3]);
            var pdd = new ProcessedDataDAO().LoadData(ofName);
            Assert.Equal(lines.Length - 3, pdd.Dates.Length);
            Assert.Equal(numInputs, pdd.Inputs[0].Length);
        }

        [Theory]
        [InlineData("")]
        [InlineData("de-DE")]
        public void ProcessRawDataRowHoldsTheClosesBeforeAndTheRocAfter(string culture)
        {
            var ifName = WriteRaw("EURUSD.csv", 10);
            var ofName = Path.Combine(Folder, "out.csv");
            // The culture changes after the raw file is written, so only ProcessRawData and
            // LoadData run under it.
            CultureInfo.CurrentCulture = new CultureInfo(culture);

            new RawDataDAO().ProcessRawData(ifName, ofName, 2, 3, 2);

            // First row: day 2 with the closes of days 2, 1, 0, and the ROC from day 2 to day 4
            var pdd = new ProcessedDataDAO().LoadData(ofName);
            // Row 0 is dated with the predicted day, Day(4), not with day 2 whose closes it holds.
            // Worked: Close(2) = 102 and Close(4) = 104; the inputs are 102, 104, 100 and the
            // output is (104 - 102) * 100 / 102 ≈ 1.96.
            Assert.Equal(Day(4), pdd.Dates[0]);
            Assert.Equal(Close(2), pdd.CurClosePrices[0]);
            Assert.Equal(Close(4), pdd.ActualClosePrices[0]);
            Assert.Equal(new[] { Close(2), Close(1), Close(0) }, pdd.Inputs[0]);
            Assert.Equal((Close(4) - Close(2)) * 100 / Close(2), pdd.ActualOutputs[0], 9);
            // Row 1 is dated Day(5), which is 2024-01-08 after the weekend, so a load from Day(5)
            // to Day(6) starts with it.
            Assert.Equal(pdd.ActualOutputs[1], new ProcessedDataDAO().LoadData(ofName, Day(5), Day(6)).ActualOutputs[0]);
        }

        [Fact]
        public void ProcessRawDataOfAnotherTypeWritesOnlyTheIdAndCountLines()
        {
            var ofName = Path.Combine(Folder, "out.csv");

            new RawDataDAO().ProcessRawData(WriteRaw("EURUSD.csv", 10), ofName, 5, 3, 1);

            Assert.Equal(2, File.ReadAllLines(ofName).Length);
        }
    }
}
