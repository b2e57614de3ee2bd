/*
 * Loads daily price records from a CSV file, orders them by day, and turns them into tables of
 * inputs and an output that ProcessedDataDAO reads back. LoadData turns each non-empty row after
 * the header into a RawRecordDTO and sorts the list by day. ProcessRawData calls it, copies the
 * open, high, low, close and volume values into parallel arrays for IndicatorsDAO, and writes an
 * ID line, a record-count line, a header and one row per usable day. Each row holds the target
 * day's date, the current close, the future close, the inputs and the output last, the layout
 * ProcessedDataDAO splits into its arrays.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using DTO;

/// <summary>
/// Contains methods that use to load and process RawData
/// </summary>
namespace DAO
{
    /// <summary>
    /// Define method to load RawData from CSV file, and process it
    /// </summary>
    public class RawDataDAO
    {
        /// <summary>
        /// Load RawData from CSV file
        /// </summary>
        /// <param name="fileName">File name (the name of #.csv file)</param>
        /// <returns>An object RawDataDTO contains data that is loaded</returns>
        public RawDataDTO LoadData(string fileName)
        {
            RawRecordDTO rrd = null;
            RawDataDTO ret = new RawDataDTO();
            string line;

            // Lấy ndd nhập vào
            ret.ID = fileName.Substring(fileName.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            ret.ID = ret.ID.Remove(ret.ID.IndexOf('.'));

            StreamReader sr = null;
            try
            {
                sr = new StreamReader(fileName);
                // Skips the header row so that only data rows reach RawRecordDTO.GetData.
                sr.ReadLine();

                line = sr.ReadToEnd();
                sr.Close();

                // Đọc từng dòng dữ liệu
                string[] sLine = Regex.Split(line, "\n");
                for (int i = 0; i < sLine.Length; i++)
                {
                    if (sLine[i] != "")
                    {
                        line = sLine[i];
                        rrd = new RawRecordDTO();
                        rrd.GetData(line);
                        ret.RawRecords.Add(rrd);
                    }
                }

                // Sắp xếp các phần tử
                for (int i = 0; i < ret.RawRecords.Count; i++)
                {
                    for (int j = i + 1; j < ret.RawRecords.Count; j++)
                    {
                        RawRecordDTO tmp;
                        if (ret.RawRecords[i].Date.Subtract(ret.RawRecords[j].Date.Date).Days > 0) // Nếu phần tử đằng trước có ngày lớn hơn:
                        {
                            tmp = ret.RawRecords[i];
                            ret.RawRecords[i] = ret.RawRecords[j];
                            ret.RawRecords[j] = tmp;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            return ret;
        }

        /// <summary>
        /// Process raw data in input file, and save it into output file
        /// </summary>
        /// <param name="ifName">Input file name (the name of #.csv file that contains raw data)</param>
        /// <param name="ofName">Output file name (the name of #'.csv file that contains outputs)</param>
        /// <param name="type">Type of how you process raw data.
        /// Type 1: Collect Close Price from yesterday to numDaysBefore days ago, the ClosePrice+numDaysPredict is output.
        /// Type 2: Collect Close Price from yesterday to numDaysBefore days ago, ROC+numDaysPredict is output.
        /// Type 3: Collect ROC - 1,2,3,5,8. ClosePrice+numDaysPredict is output.
        /// Type 4: Collect ROC - 1 -> numDaysBefore. ROC+numDaysPredict is output.
        /// Type 6: Collect Indicators. ROC+numDaysPredict is output.
        /// Type 7: Collect DataPoints (Open, High, Low, Close, Volume) from yesterday to numDaysBefore days ago. ClosePrice+numDaysPredict is output.
        /// Type 8: Collect DataPoints (Open, High, Low, Close) from yesterday to numDaysBefore days ago. ROC+numDaysPredict is output
        /// </param>
        /// <param name="numDaysBefore">Number of past days to collect</param>
        /// <param name="numDaysPredict">Number of days to predict</param>
        public void ProcessRawData(string ifName, string ofName, int type, int numDaysBefore, int numDaysPredict)
        {
            RawDataDTO rdd = LoadData(ifName);
            // The caller's culture is saved here and restored in the finally block, so it comes
            // back even if writing fails; LoadData runs before the culture is changed.
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // Write numbers and dates the same way on every machine, as ProcessedDataDAO reads them
                CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
                StreamWriter sw = new StreamWriter(ofName);

                // Get ndd name (ID)
                string line = ifName.Substring(ifName.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                line = line.Replace(".csv", "");
                sw.WriteLine(line);

                // Write numRecords
                line = (rdd.RawRecords.Count - (type == 3 ? 9 : type == 6 ? 21 : numDaysBefore) - numDaysPredict + 1).ToString(); // Types 3 and 6 start at day 8 and 20
                sw.WriteLine(line);

                // Write first line
                line = "Date,CurClosePrice,ActualClosePrice,";
                // Tạo các array chứa Data Points: OHLCV
                double[] open = new double[rdd.RawRecords.Count],
                         high = new double[rdd.RawRecords.Count],
                         low = new double[rdd.RawRecords.Count],
                         close = new double[rdd.RawRecords.Count];
                long[] volume = new long[rdd.RawRecords.Count];
                for (int i = 0; i < close.Length; i++)
                {
                    open[i] = rdd.RawRecords[i].OpenPrice;
                    high[i] = rdd.RawRecords[i].HighPrice;
                    low[i] = rdd.RawRecords[i].LowPrice;
                    close[i] = rdd.RawRecords[i].ClosePrice;
                    volume[i] = rdd.RawRecords[i].Volume;
                }
                switch (type)
                {
                    case 1:
                        for (int i = 0; i < numDaysBefore; i++)
                        {
                            line += "ClosePrice-" + i + ",";
                        }
                        line += "ClosePrice+" + numDaysPredict;
                        sw.WriteLine(line);

                        // Day i is the last past day used, so i starts at numDaysBefore - 1 to let
                        // i - j reach index 0, and stops before Count - numDaysPredict so i +
                        // numDaysPredict stays in range.
                        for (int i = numDaysBefore - 1; i < rdd.RawRecords.Count - numDaysPredict; i++)
                        {
                            // The date written is that of the predicted day i + numDaysPredict,
                            // not of day i; column 2 is today's close and column 3 the future
                            // close. Numbers and dates are formatted with the invariant culture
                            // set above.
                            line = rdd.RawRecords[i + numDaysPredict].Date.ToShortDateString() + ',' + rdd.RawRecords[i].ClosePrice + ',' + rdd.RawRecords[i + numDaysPredict].ClosePrice + ',';

                            for (int j = 0; j < numDaysBefore; j++)
                            {
                                // ClosePrice-j is the close j days before day i, with ClosePrice-0
                                // being day i itself.
                                line += rdd.RawRecords[i - j].ClosePrice + ",";
                            }
                            line += rdd.RawRecords[i + numDaysPredict].ClosePrice;

                            sw.WriteLine(line);
                        }
                        break;
                    case 2:
                        for (int i = 0; i < numDaysBefore; i++)
                        {
                            line += "ClosePrice-" + i + ",";
                        }
                        line += "ROC+" + numDaysPredict;
                        sw.WriteLine(line);

                        for (int i = numDaysBefore - 1; i < rdd.RawRecords.Count - numDaysPredict; i++)
                        {
                            line = rdd.RawRecords[i + numDaysPredict].Date.ToShortDateString() + ',' + rdd.RawRecords[i].ClosePrice + ',' + rdd.RawRecords[i + numDaysPredict].ClosePrice + ',';

                            for (int j = 0; j < numDaysBefore; j++)
                            {
                                line += rdd.RawRecords[i - j].ClosePrice + ",";
                            }
                            // With a positive period CalculateROC gives the percent change from
                            // day i to day i + numDaysPredict: a close going from 100 to 102 gives
                            // 2.
                            var roc = IndicatorsDAO.CalculateROC(close, i, numDaysPredict);
                            line += roc;

                            sw.WriteLine(line);
                        }
                        break;
                    case 3:
                        line += "ROC-1,ROC-2,ROC-3,ROC-5,ROC-8,ClosePrice+" + numDaysPredict;
                        sw.WriteLine(line);

                        // Starting at 8 is the first day whose ROC-8 still has a price eight days
                        // back, at index 0.
                        for (int i = 8; i < rdd.RawRecords.Count - numDaysPredict; i++)
                        {
                            line = rdd.RawRecords[i + numDaysPredict].Date.ToShortDateString() + ',' + rdd.RawRecords[i].ClosePrice + ',' + rdd.RawRecords[i + numDaysPredict].ClosePrice + ',';

                            // Negative periods give the percent change from that many days before
                            // up to day i.
                            var roc1 = IndicatorsDAO.CalculateROC(close, i, -1);
                            var roc2 = IndicatorsDAO.CalculateROC(close, i, -2);
                            var roc3 = IndicatorsDAO.CalculateROC(close, i, -3);
                            var roc5 = IndicatorsDAO.CalculateROC(close, i, -5);
                            var roc8 = IndicatorsDAO.CalculateROC(close, i, -8);
                            line += roc1 + "," + roc2 + "," + roc3 + "," + roc5 + "," + roc8 + "," + close[i + numDaysPredict];

                            sw.WriteLine(line);
                        }
                        break;
                    case 4:
                        // Only numDaysBefore - 1 ROC inputs are written, ROC-1 to
                        // ROC-(numDaysBefore-1), since a one-day change needs two prices.
                        for (int i = 1; i < numDaysBefore; i++)
                        {
                            line += "ROC-" + i + ",";
                        }
                        line += "ROC+" + numDaysPredict;
                        sw.WriteLine(line);

                        for (int i = numDaysBefore - 1; i < rdd.RawRecords.Count - numDaysPredict; i++)
                        {
                            line = rdd.RawRecords[i + numDaysPredict].Date.ToShortDateString() + ',' + rdd.RawRecords[i].ClosePrice + ',' + rdd.RawRecords[i + numDaysPredict].ClosePrice + ',';

                            // At i = numDaysBefore - 1 the largest lag reaches close[0], the
                            // earliest index CalculateROC accepts.
                            for (int j = 1; j < numDaysBefore; j++)
                            {
                                var roc = IndicatorsDAO.CalculateROC(close, i, -j);
                                line += roc + ",";
                            }
                            var ROC = IndicatorsDAO.CalculateROC(close, i, numDaysPredict);
                            line += ROC;

                            sw.WriteLine(line);
                        }
                        break;
                    case 6:
                        line += "BB-Mid,BB-Upper,BB-Lower,EMA5,MACD,SignalLine,RSI,MFI,ROC1,ROC2,ROC3,ROC4,ROC5,ROC+" + numDaysPredict;
                        sw.WriteLine(line);

                        // Starting at 20 gives the 20-day Bollinger window (indices i - 19 to i)
                        // and the 14-day RSI and MFI windows, which also read the day before the
                        // window, enough history.
                        for (int i = 20; i < rdd.RawRecords.Count - numDaysPredict; i++)
                        {
                            line = rdd.RawRecords[i + numDaysPredict].Date.ToShortDateString() + ',' + rdd.RawRecords[i].ClosePrice + ',' + rdd.RawRecords[i + numDaysPredict].ClosePrice + ',';

                            // Calculate indicators
                            var BB = IndicatorsDAO.CalculateBB(close, i, 20, 2);
                            var EMA5 = IndicatorsDAO.CalculateEMA(close, i, 5);
                            // MACD uses 12- and 26-period EMAs and a 9-period signal line; element
                            // 0 is the MACD line and element 1 the signal line. Each call rebuilds
                            // the EMAs from index 0, so it costs time proportional to i squared.
                            var MACD_SLine = IndicatorsDAO.CalculateMACD(close, i, 12, 26, 9);
                            var RSI = IndicatorsDAO.CalculateRSI(close, i, 14);
                            var MFI = IndicatorsDAO.CalculateMFI(close, high, low, volume, i, 14);

                            var ROC1 = IndicatorsDAO.CalculateROC(close, i, -1);
                            var ROC2 = IndicatorsDAO.CalculateROC(close, i, -2);
                            var ROC3 = IndicatorsDAO.CalculateROC(close, i, -3);
                            var ROC4 = IndicatorsDAO.CalculateROC(close, i, -4);
                            var ROC5 = IndicatorsDAO.CalculateROC(close, i, -5);
                            var ROC = IndicatorsDAO.CalculateROC(close, i, numDaysPredict);

                            line += BB[0] + "," + BB[1] + "," + BB[2] + "," + EMA5 + "," + MACD_SLine[0] + "," + MACD_SLine[1] + "," + RSI + "," + MFI
                                  + "," + ROC1 + "," + ROC2 + "," + ROC3 + "," + ROC4 + "," + ROC5 + "," + ROC;

                            sw.WriteLine(line);
                        }
                        break;
                    case 7:
                        // Write header
                        for (int j = 0; j < numDaysBefore; j++)
                        {
                            // Five columns per past day, with suffix 0 for day i itself, so the
                            // row has 5 * numDaysBefore inputs before the output.
                            line += "Open-" + j + ",High-" + j + ",Low-" + j + ",Close-" + j + ",Volume-" + j + ",";
                        }
                        line += "ROC+" + numDaysPredict;
                        sw.WriteLine(line);

                        for (int i = numDaysBefore - 1; i < rdd.RawRecords.Count - numDaysPredict; i++)
                        {
                            line = rdd.RawRecords[i + numDaysPredict].Date.ToShortDateString() + ',' + rdd.RawRecords[i].ClosePrice + ',' + rdd.RawRecords[i + numDaysPredict].ClosePrice + ',';

                            // Write data
                            for (int j = 0; j < numDaysBefore; j++)
                            {
                                line += open[i - j] + "," + high[i - j] + "," + low[i - j] + "," + close[i - j] + "," + volume[i - j] + ",";
                            }
                            // The last column here is the future close price.
                            line += close[i + numDaysPredict];

                            sw.WriteLine(line);
                        }
                        break;
                    case 8:
                        // Write header
                        for (int j = 0; j < numDaysBefore; j++)
                        {
                            // Four columns per past day, volume left out.
                            line += "Open-" + j + ",High-" + j + ",Low-" + j + ",Close-" + j + ",";
                        }
                        line += "ROC+" + numDaysPredict;
                        sw.WriteLine(line);

                        for (int i = numDaysBefore - 1; i < rdd.RawRecords.Count - numDaysPredict; i++)
                        {
                            line = rdd.RawRecords[i + numDaysPredict].Date.ToShortDateString() + ',' + rdd.RawRecords[i].ClosePrice + ',' + rdd.RawRecords[i + numDaysPredict].ClosePrice + ',';

                            // Write data
                            for (int j = 0; j < numDaysBefore; j++)
                            {
                                line += open[i - j] + "," + high[i - j] + "," + low[i - j] + "," + close[i - j] + ",";
                            }
                            // The last column is the percent change from day i to the predicted
                            // day.
                            var roc = IndicatorsDAO.CalculateROC(close, i, numDaysPredict);
                            line += roc;

                            sw.WriteLine(line);
                        }
                        break;
                    // Any other type writes nothing after the count line and the file holds no
                    // header row.
                    default:
                        break;
                }
                sw.Close();
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Restores the culture saved before processing began.
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
