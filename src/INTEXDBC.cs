/*
 * Holds the Oracle connection and the service proxy handed to its constructor, for database
 * helpers to share.
 */
using System.Data.OracleClient;
using IntexReptServ;

namespace INTEX.DataBase.Tools
{
    public class INTEXDBC
    {
        public OracleConnection OracleDB;
        public IntexReptServBLClient proxy;

        public INTEXDBC(OracleConnection OracleDB, IntexReptServBLClient proxy)
        {
            this.OracleDB = OracleDB;
            this.proxy = proxy;
        }
    }
}
