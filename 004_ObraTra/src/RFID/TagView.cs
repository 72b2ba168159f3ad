/*
 * Holds display values for one RFID tag as plain auto-properties with no logic. Time is kept as a
 * string, so any formatting happens wherever it is filled.
 */
using System;
using System.Web;

namespace ObraTra.RFID
{
    public class TagView
    {
        public int TagID { get; set; }
        public int TagNumber { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Type { get; set; }
        public bool Enabled { get; set; }
        public string Asset { get; set; }
        public string Time { get; set; }
        public string AlertImageUrl { get; set; }
        public bool HasAlert { get; set; }
        public bool AssetTag { get; set; }
    }
}
