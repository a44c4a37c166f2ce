// Stand-in for the production-database client (ACELibrary): reads the lookup table of a database
// kept as a DataSet XML file.
using System;
using System.Data;

namespace ACELibrary.SystemSettings
{
    /// <summary>
    /// Lookup lists of a database (contracts and the like).
    /// </summary>
    public class Lookup
    {
        private readonly string mConnectionString;

        /// <summary>
        /// Reads the database &lt;Data Source&gt;/&lt;Initial Catalog&gt;.xml of an SQL connection string.
        /// The user name is not used by the stand-in.
        /// </summary>
        public Lookup(string userName, string connectionString)
        {
            mConnectionString = connectionString;
        }

        /// <summary>
        /// Tables[0] holds the lookup rows of the type (compared ignoring case), with the columns
        /// LookupID, LookupType, LookupValue and Description, in file order.
        /// </summary>
        public DataSet GetExtendedLookup(string lookupType, int lookupId)
        {
            DataSet database = DatabaseFile.LoadFile(DatabaseFile.GetSqlPath(mConnectionString));
            DataTable lookups = DatabaseFile.GetTable(database, DatabaseFile.LookupTableName, "LookupID", "LookupType", "LookupValue");

            DataTable result = lookups.Clone();
            foreach (DataRow row in lookups.Rows)
            {
                // lookupId 0 returns every row of the type; any other value only the row with that LookupID.
                bool typeMatches = string.Equals(row["LookupType"] as string, lookupType, StringComparison.OrdinalIgnoreCase);
                bool idMatches = lookupId == 0 || (row["LookupID"] != DBNull.Value && Convert.ToInt32(row["LookupID"]) == lookupId);
                if (typeMatches && idMatches)
                {
                    result.ImportRow(row);
                }
            }

            DataSet resultSet = new DataSet();
            resultSet.Tables.Add(result);
            return resultSet;
        }
    }
}
