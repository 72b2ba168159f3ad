/*
 * Holds simple data objects for a terminal and for a zone that references a terminal ID.
 */
using System.Web;
using MySql.Data.MySqlClient;

namespace ObraTra.RFID
{
    public class Terminal
    {
        /// <summary>
        /// All three terminal strings start empty rather than null; ZoneView has no constructor, so
        /// its strings start null.
        /// </summary>
        public Terminal()
        {
            TerminalID = string.Empty;
            TerminalName = string.Empty;
            TerminalIDName = string.Empty;
        }

        public string TerminalID { get; set; }
        public string TerminalName { get; set; }
        public string TerminalIDName { get; set; }
    }

    public class ZoneView
    {
        public int ZoneID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string TerminalID { get; set;}
    }
}
