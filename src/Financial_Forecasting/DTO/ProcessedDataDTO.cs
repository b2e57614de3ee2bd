using System;

/// <summary>
/// Contains classes that carry data between the DAO classes and their callers
/// </summary>
namespace DTO
{
    /// <summary>
    /// ProcessedData of one CSV file: its ID and one row a day
    /// </summary>
    public class ProcessedDataDTO
    {
        /// <summary>
        /// ID (the first line of the file)
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Date column
        /// </summary>
        public DateTime[] Dates { get; set; }

        /// <summary>
        /// Current close prices
        /// </summary>
        public double[] CurClosePrices { get; set; }

        /// <summary>
        /// Actual close prices
        /// </summary>
        public double[] ActualClosePrices { get; set; }

        /// <summary>
        /// Inputs, one array a row
        /// </summary>
        public double[][] Inputs { get; set; }

        /// <summary>
        /// Actual outputs (the last column)
        /// </summary>
        public double[] ActualOutputs { get; set; }
    }
}
