using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using DTO;

/// <summary>
/// Contains methods that use to load and process ProcessedData
/// </summary>
namespace DAO
{
    /// <summary>
    /// Define method to load ProcessedData from CSV file
    /// </summary>
    public class ProcessedDataDAO
    {
        /// <summary>
        /// Load ProcessedData from CSV file within a specfied period of time
        /// </summary>
        /// <exception cref="System.Exception">End day must > start day!</exception>
        /// <exception cref="System.Exception">Start day is invalid!</exception>
        /// <param name="fileName">File name (the name of #.csv file)</param>
        /// <param name="startDay">Start day</param>
        /// <param name="endDay">End day</param>
        /// <returns>An object ProcessedDataDTO contains data that is loaded</returns>
        public ProcessedDataDTO LoadData(string fileName, DateTime startDay, DateTime endDay)
        {
            try
            {
                // Check input
                var difDays = endDay.Subtract(startDay);
                // Days is truncated, so endDay must be at least one whole day after startDay.
                if (difDays.Days <= 0)
                {
                    throw new System.Exception("End day must > start day!");
                }

                // Load data
                ProcessedDataDTO pdd = new ProcessedDataDTO();
                List<DateTime> lsDate = new List<DateTime>();                   // Date column
                List<double> lsCurCP = new List<double>(), lsActualCP = new List<double>(); // CurCP : CurClosePrices, actualCP : ActualClosePrices
                List<double[]> lsInputs = new List<double[]>();                 // Inputs array
                List<double> lsActualOutput = new List<double>();               // Actual output

                StreamReader file = new StreamReader(fileName);
                string line;

                // Read first line
                line = file.ReadLine();
                pdd.ID = line;

                // Read second line
                line = file.ReadLine();

                // Read third line
                line = file.ReadLine();
                string[] lstData;

                // Get data until startDay
                do
                {
                    line = file.ReadLine();
                    // The check comes after the read, so reaching the end of the file without
                    // finding a date on or after startDay throws.
                    if (file.EndOfStream)
                    {
                        throw new System.Exception("Start day is invalid!");
                    }
                    lstData = line.Split(',');
                    var curDate = Convert.ToDateTime(lstData[0], CultureInfo.InvariantCulture);
                    var numDays = curDate.Subtract(startDay);    // Check CurrentDate <= startDay?
                    // Stops at the first row dated on or after startDay. The rows must be in
                    // ascending date order.
                    if (numDays.Days >= 0)  // Read data if CurrentDate is between (startDay -> endDay)
                    {
                        break;
                    }
                } while (true);

                // Add data
                var date = Convert.ToDateTime(lstData[0], CultureInfo.InvariantCulture);
                var curCP = Convert.ToDouble(lstData[1], CultureInfo.InvariantCulture);
                var actualCP = Convert.ToDouble(lstData[2], CultureInfo.InvariantCulture);
                var actualOutput = Convert.ToDouble(lstData[lstData.Length - 1], CultureInfo.InvariantCulture);
                // Row layout: Date, CurClosePrice, ActualClosePrice, the inputs, then the actual
                // output last. That gives Length - 4 inputs. Example: 9 columns hold 5 inputs.
                double[] inputs = new double[lstData.Length - 4];
                for (int i = 0; i < inputs.Length; i++)
                {
                    inputs[i] = Convert.ToDouble(lstData[3 + i], CultureInfo.InvariantCulture);
                }
                lsDate.Add(date);
                lsCurCP.Add(curCP);
                lsActualCP.Add(actualCP);
                lsInputs.Add(inputs);
                lsActualOutput.Add(actualOutput);

                // Get data between (startDay -> endDay)
                while (true)
                {
                    line = file.ReadLine();
                    lstData = line.Split(',');

                    // Check endDay
                    var curDate = Convert.ToDateTime(lstData[0], CultureInfo.InvariantCulture);
                    // The row that passes endDay is read but not stored.
                    if (curDate.Subtract(endDay).Days > 0)    // Make sure that: if (curDate <= endDate) next => read next, else => stop
                    {
                        break;
                    }

                    curCP = Convert.ToDouble(lstData[1], CultureInfo.InvariantCulture);
                    actualCP = Convert.ToDouble(lstData[2], CultureInfo.InvariantCulture);
                    actualOutput = Convert.ToDouble(lstData[lstData.Length - 1], CultureInfo.InvariantCulture);
                    inputs = new double[lstData.Length - 4];
                    for (int i = 0; i < inputs.Length; i++)
                    {
                        inputs[i] = Convert.ToDouble(lstData[3 + i], CultureInfo.InvariantCulture);
                    }

                    // Save data
                    lsDate.Add(curDate);
                    lsCurCP.Add(curCP);
                    lsActualCP.Add(actualCP);
                    lsInputs.Add(inputs);
                    lsActualOutput.Add(actualOutput);

                    if (file.EndOfStream)
                    {
                        break;
                    }
                } // End while

                file.Close();

                // Save ProcessedDataDTO
                var numRecords = lsDate.Count;
                pdd.Dates = new DateTime[numRecords];
                pdd.CurClosePrices = new double[numRecords];
                pdd.ActualClosePrices = new double[numRecords];
                pdd.Inputs = new double[numRecords][];
                pdd.ActualOutputs = new double[numRecords];
                // lsInputs always has at least the startDay row, so index 0 exists. Every row is
                // assumed to have this many inputs.
                int numOfInputs = lsInputs[0].Length;
                for (int i = 0; i < numRecords; i++)
                {
                    pdd.Dates[i] = lsDate[i];
                    pdd.CurClosePrices[i] = lsCurCP[i];
                    pdd.ActualClosePrices[i] = lsActualCP[i];
                    pdd.ActualOutputs[i] = lsActualOutput[i];
                    pdd.Inputs[i] = new double[numOfInputs];
                    for (int j = 0; j < numOfInputs; j++)
                    {
                        pdd.Inputs[i][j] = lsInputs[i][j];
                    }
                }
                return pdd;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Load ProcessedData from CSV file with specfied fileName
        /// </summary>
        /// <param name="fileName">File name (the name of #.csv file)</param>
        /// <returns>An object ProcessedDataDTO contains data that is loaded</returns>
        public ProcessedDataDTO LoadData(string fileName)
        {
            try
            {
                ProcessedDataDTO pdd = new ProcessedDataDTO();

                StreamReader file = new StreamReader(fileName);
                string line;

                // Read first line
                line = file.ReadLine();
                pdd.ID = line;

                // Read second line
                line = file.ReadLine();

                // Get numRecords
                int numRecords = Convert.ToInt32(line);

                // Get numOfInputs
                line = file.ReadLine();
                string[] lstData = line.Split(',');
                // The header has the same column layout as the rows, so it gives the input count.
                // Example: 9 header columns give 5 inputs.
                var numOfInputs = lstData.Length - 4;
                // Get data
                pdd.Dates = new DateTime[numRecords];
                pdd.CurClosePrices = new double[numRecords];
                pdd.ActualClosePrices = new double[numRecords];
                pdd.Inputs = new double[numRecords][];
                pdd.ActualOutputs = new double[numRecords];
                for (int i = 0; i < numRecords; i++)
                {
                    line = file.ReadLine();
                    lstData = line.Split(',');

                    pdd.Dates[i] = Convert.ToDateTime(lstData[0], CultureInfo.InvariantCulture);
                    pdd.CurClosePrices[i] = Convert.ToDouble(lstData[1], CultureInfo.InvariantCulture);
                    pdd.ActualClosePrices[i] = Convert.ToDouble(lstData[2], CultureInfo.InvariantCulture);
                    // The output is taken from the last column, whatever the row's length.
                    pdd.ActualOutputs[i] = Convert.ToDouble(lstData[lstData.Length - 1], CultureInfo.InvariantCulture);
                    pdd.Inputs[i] = new double[numOfInputs];
                    for (int j = 0; j < numOfInputs; j++)
                    {
                        pdd.Inputs[i][j] = Convert.ToDouble(lstData[3 + j], CultureInfo.InvariantCulture);
                    }
                }
                file.Close();

                return pdd;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }
    }
}
