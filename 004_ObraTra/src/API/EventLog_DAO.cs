/*
 * Declares EventLog_DAO, a class with only an empty public constructor and no other members.
 */
using System.Data.Sql;
using System.Data.SqlClient;
using Oracle.DataAccess;
using Oracle.DataAccess.Client;
using MySql.Data.MySqlClient;
using System.Data.Common;
using ObraTra.Account;
using ObraTra.Shared;

namespace ObraTra.API
{
     public class EventLog_DAO
    {
         

        public EventLog_DAO()
        {

        }
    }
}
