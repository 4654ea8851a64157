/*
 * Declares an internal class SQLiteConnection1 whose constructor sets no state.
 */
using System.Data.SQLite;


namespace Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation
{
    class SQLiteConnection1
    {
        public SQLiteConnection1()
        {
           
        }
    }
}
