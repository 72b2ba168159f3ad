/*
 * Holds one RFID real-time alert row as plain settable properties with no behavior of its own. It
 * is marked Serializable, which lets binary serialization copy whole instances.
 */
using System;


namespace ObraTra.RFID
{
    /* This is the data to display in RFID server real-time alert
     * 
     */
    [Serializable]
    public class AlertInfo
    {
        public int AlertID { get; set; }
        public string AlertRule { get; set; }
        public string AlertType { get; set; }
        public string Tag { get; set; }
        public string Asset { get; set; }
        public string Users { get; set; }
        public string Constraint { get; set; }
        public string ExceededValue { get; set; }
        public DateTime FirstTime { get; set; }
        public DateTime LastTime { get; set; }
    }
}
