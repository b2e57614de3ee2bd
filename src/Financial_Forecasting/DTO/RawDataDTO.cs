using System.Collections.Generic;

/// <summary>
/// Contains classes that carry data between the DAO classes and their callers
/// </summary>
namespace DTO
{
    /// <summary>
    /// RawData of one CSV file: its ID and its records
    /// </summary>
    public class RawDataDTO
    {
        /// <summary>
        /// ID (the file's name without .csv)
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Records of the file, one a day
        /// </summary>
        public List<RawRecordDTO> RawRecords { get; set; } = new List<RawRecordDTO>();
    }
}
