// Stand-in for the production-database client (ACELibrary): lists the databases, which are DataSet
// XML files in the folder named by the connection string's Data Source.
using System;
using System.Data;
using System.IO;

namespace ACELibrary.SystemSettings
{
    /// <summary>
    /// Server-level queries.
    /// </summary>
    public class SystemTools
    {
        private readonly string mConnectionString;

        /// <summary>
        /// Queries the server of an SQL connection string whose Data Source is the database folder.
        /// The user name is not used by the stand-in.
        /// </summary>
        public SystemTools(string userName, string connectionString)
        {
            mConnectionString = connectionString;
        }

        /// <summary>
        /// The databases of the server: column Name, one row per *.xml file of the folder (name
        /// without extension), sorted by name.
        /// </summary>
        public DataTable GetServerDatabases()
        {
            string folder = DatabaseFile.GetFolder(mConnectionString);
            string[] names = Directory.GetFiles(folder, "*.xml");
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = Path.GetFileNameWithoutExtension(names[i]);
            }

            Array.Sort(names, StringComparer.OrdinalIgnoreCase);

            DataTable databases = new DataTable("Databases");
            databases.Columns.Add("Name", typeof(string));
            foreach (string name in names)
            {
                databases.Rows.Add(name);
            }

            return databases;
        }
    }
}
