/*
 * Checks how ProcessedDataDAO reads a training file laid out as an ID line, a row-count line, a
 * header, then one row a day of date, current close, actual close, the inputs and the output. The
 * constructor writes that file afresh into the folder TempFolderTests gives each test. Each test
 * then loads it whole or between two days and compares the fields with the written values.
 */
using System;
using System.IO;
using DAO;
using Xunit;

namespace Financial_Forecasting.Tests
{
    /// <summary>
    /// Tests of ProcessedDataDAO: loading a training file whole or between two days
    /// </summary>
    public class ProcessedDataDAOTests : TempFolderTests
    {
        private readonly string fileName;

        public ProcessedDataDAOTests()
        {
            fileName = Path.Combine(Folder, "train.csv");
            // The rows fall on consecutive calendar days. Each ClosePrice-0 equals its
            // CurClosePrice and each last column equals its ActualClosePrice, which the range test
            // relies on.
            File.WriteAllLines(fileName, new[]
            {
                "EURUSD",
                "4",
                "Date,CurClosePrice,ActualClosePrice,ClosePrice-0,ClosePrice-1,ClosePrice+1",
                "2024-01-02,1.1,1.2,1.1,1,1.2",
                "2024-01-03,1.2,1.3,1.2,1.1,1.3",
                "2024-01-04,1.3,1.4,1.3,1.2,1.4",
                "2024-01-05,1.4,1.5,1.4,1.3,1.5",
            });
        }

        [Fact]
        public void LoadDataReadsEveryRow()
        {
            var pdd = new ProcessedDataDAO().LoadData(fileName);

            Assert.Equal("EURUSD", pdd.ID);
            Assert.Equal(4, pdd.Dates.Length);
            Assert.Equal(new DateTime(2024, 1, 5), pdd.Dates[3]);
            Assert.Equal(1.4, pdd.CurClosePrices[3]);
            Assert.Equal(1.5, pdd.ActualClosePrices[3]);
            // Inputs hold only the columns between ActualClosePrice and the last one: 1.4 and 1.3
            // for the fourth row.
            Assert.Equal(new[] { 1.4, 1.3 }, pdd.Inputs[3]);
            Assert.Equal(1.5, pdd.ActualOutputs[3]);
        }

        [Theory]
        [InlineData("2024-01-03", "2024-01-04", "2024-01-03", "2024-01-04")]     // stops at the row after endDay
        [InlineData("2024-01-01", "2024-01-31", "2024-01-02", "2024-01-05")]     // stops at the end of the file
        public void LoadDataBetweenTwoDaysReadsTheRowsInRange(string startDay, string endDay, string firstDay, string lastDay)
        {
            var pdd = new ProcessedDataDAO().LoadData(fileName, DateTime.Parse(startDay), DateTime.Parse(endDay));

            Assert.Equal("EURUSD", pdd.ID);
            Assert.Equal(DateTime.Parse(firstDay), pdd.Dates[0]);
            Assert.Equal(DateTime.Parse(lastDay), pdd.Dates[pdd.Dates.Length - 1]);
            // Because the rows fall on consecutive days, the row count is the day span plus one:
            // two rows for 01-03 to 01-04.
            Assert.Equal(DateTime.Parse(lastDay).Subtract(DateTime.Parse(firstDay)).Days + 1, pdd.Inputs.Length);
            Assert.Equal(pdd.CurClosePrices[0], pdd.Inputs[0][0]);
            Assert.Equal(pdd.ActualClosePrices[0], pdd.ActualOutputs[0]);
        }

        [Theory]
        [InlineData("2024-01-04", "2024-01-04", "End day must > start day!")]
        [InlineData("2024-01-05", "2024-01-31", "Start day is invalid!")]
        public void LoadDataBetweenTwoDaysRefusesInvalidDays(string startDay, string endDay, string message)
        {
            // Assert.Throws passes only when the thrown type is exactly Exception, not a subclass
            // of it.
            var ex = Assert.Throws<Exception>(() => new ProcessedDataDAO().LoadData(fileName, DateTime.Parse(startDay), DateTime.Parse(endDay)));

            Assert.Equal(message, ex.Message);
        }
    }
}
