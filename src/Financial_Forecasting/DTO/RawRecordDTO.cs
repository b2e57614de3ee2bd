using System;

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
            string[] lstData = line.TrimEnd('\r').Split(',');
            Date = Convert.ToDateTime(lstData[0]);
            OpenPrice = Convert.ToDouble(lstData[1]);
            HighPrice = Convert.ToDouble(lstData[2]);
            LowPrice = Convert.ToDouble(lstData[3]);
            ClosePrice = Convert.ToDouble(lstData[4]);
            Volume = Convert.ToInt64(lstData[5]);
        }
    }
}
