// Stand-in for the production-database client (ACELibrary): finds and loads the database, which is a
// DataSet XML file written with its schema instead of an SQL Server database or a web service.
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;

namespace ACELibrary
{
    /// <summary>
    /// Resolves a connection string to a database file and loads it. With an SQL connection string
    /// the Data Source is a folder and the file is &lt;Data Source&gt;/&lt;Initial Catalog&gt;.xml; in
    /// web-service mode the address is the file's path or file: URI.
    /// </summary>
    internal static class DatabaseFile
    {
        /// <summary>
        /// Name of the lookup table (columns LookupID, LookupType, LookupValue, Description).
        /// </summary>
        internal const string LookupTableName = "Lookup";

        /// <summary>
        /// Name of the mark status table (ContractID, TeklaObjectType, GUID, StatusOrder and the status columns).
        /// </summary>
        internal const string MarkStatusTableName = "MarkStatus";

        /// <summary>
        /// The folder named by the Data Source of an SQL connection string.
        /// </summary>
        internal static string GetFolder(string sqlConnectionString)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(sqlConnectionString);
            if (string.IsNullOrWhiteSpace(builder.DataSource))
            {
                throw new ArgumentException("The connection string names no Data Source (database folder).");
            }

            return builder.DataSource;
        }

        /// <summary>
        /// The database file of an SQL connection string: &lt;Data Source&gt;/&lt;Initial Catalog&gt;.xml.
        /// </summary>
        internal static string GetSqlPath(string sqlConnectionString)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(sqlConnectionString);
            if (string.IsNullOrWhiteSpace(builder.InitialCatalog))
            {
                throw new ArgumentException("The connection string names no Initial Catalog (database).");
            }

            return Path.Combine(GetFolder(sqlConnectionString), builder.InitialCatalog + ".xml");
        }

        /// <summary>
        /// The database file of a connection string, which is an SQL connection string or, when
        /// Shared.UseWebServices is 1, the web address (a file path or file: URI).
        /// </summary>
        internal static string GetPath(string connectionString)
        {
            if (Shared.UseWebServices != 1)
            {
                return GetSqlPath(connectionString);
            }

            if (string.IsNullOrWhiteSpace(connectionString))
            {
                throw new ArgumentException("The web address is empty.");
            }

            string address = connectionString.Trim();
            Uri uri;
            if (address.StartsWith("file:", StringComparison.OrdinalIgnoreCase) && Uri.TryCreate(address, UriKind.Absolute, out uri))
            {
                return uri.LocalPath;
            }

            if (address.Contains("://"))
            {
                throw new NotSupportedException("Only a file path or file: URI of a database file can be used as the web address: " + address);
            }

            return address;
        }

        /// <summary>
        /// Loads the database file of a connection string (see GetPath).
        /// </summary>
        internal static DataSet Load(string connectionString)
        {
            return LoadFile(GetPath(connectionString));
        }

        /// <summary>
        /// Loads a database file; its inline schema gives the columns their types.
        /// </summary>
        internal static DataSet LoadFile(string path)
        {
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("The database file does not exist: " + path, path);
            }

            DataSet database = new DataSet();
            database.ReadXml(path, XmlReadMode.ReadSchema);
            return database;
        }

        /// <summary>
        /// A table of the database, which must have the named columns.
        /// </summary>
        internal static DataTable GetTable(DataSet database, string tableName, params string[] columnNames)
        {
            DataTable table = database.Tables[tableName];
            if (table == null)
            {
                throw new InvalidDataException("The database has no table " + tableName + ".");
            }

            foreach (string columnName in columnNames)
            {
                if (!table.Columns.Contains(columnName))
                {
                    throw new InvalidDataException("The database table " + tableName + " has no column " + columnName + ".");
                }
            }

            return table;
        }
    }
}
