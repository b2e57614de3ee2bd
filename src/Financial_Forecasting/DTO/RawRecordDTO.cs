using System;
using System.Globalization;

/// <summary>
/// Contains classes that carry data between the DAO classes and their callers
/// </summary>
namespace DTO
{
    /// <summary>
    /// One day of RawData: Date, Open, High, Low, Close, Volume
    /// </summary>
    public class RawRecordDTO
    {
        /// <summary>
        /// Date of the record
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Open price
        /// </summary>
        public double OpenPrice { get; set; }

        /// <summary>
        /// High price
        /// </summary>
        public double HighPrice { get; set; }

        /// <summary>
        /// Low price
        /// </summary>
        public double LowPrice { get; set; }

        /// <summary>
        /// Close price
        /// </summary>
        public double ClosePrice { get; set; }

        /// <summary>
        /// Volume
        /// </summary>
        public long Volume { get; set; }

        /// <summary>
        /// Fill the record from one line of RawData
        /// </summary>
        /// <param name="line">Date,Open,High,Low,Close,Volume (later columns are ignored, a trailing '\r' too)</param>
        public void GetData(string line)
        {
            // Columns past the sixth, such as Adj Close, are ignored. A line with fewer than six
            // columns throws IndexOutOfRangeException.
            string[] lstData = line.TrimEnd('\r').Split(',');
            // InvariantCulture makes '.' the decimal point and ISO dates parse the same under any
            // current culture, such as de-DE.
            Date = Convert.ToDateTime(lstData[0], CultureInfo.InvariantCulture);
            OpenPrice = Convert.ToDouble(lstData[1], CultureInfo.InvariantCulture);
            HighPrice = Convert.ToDouble(lstData[2], CultureInfo.InvariantCulture);
            LowPrice = Convert.ToDouble(lstData[3], CultureInfo.InvariantCulture);
            ClosePrice = Convert.ToDouble(lstData[4], CultureInfo.InvariantCulture);
            Volume = Convert.ToInt64(lstData[5], CultureInfo.InvariantCulture);
        }
    }
}
