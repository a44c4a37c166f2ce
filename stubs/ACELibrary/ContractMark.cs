// Stand-in for the production-database client (ACELibrary): reads the mark status table of a
// database kept as a DataSet XML file.
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;

namespace ACELibrary.ContractManagement.Detailed
{
    /// <summary>
    /// Production status of a contract's marks.
    /// </summary>
    public class ContractMark
    {
        private readonly string mConnectionString;

        /// <summary>
        /// Reads the database named by an SQL connection string (&lt;Data Source&gt;/&lt;Initial
        /// Catalog&gt;.xml) or, when Shared.UseWebServices is 1, by the web address (the file's path
        /// or file: URI). The user name is not used by the stand-in.
        /// </summary>
        public ContractMark(string userName, string connectionString)
        {
            mConnectionString = connectionString;
        }

        /// <summary>
        /// Tables[0] holds, for the contract and Tekla object type (2 = assembly, 3 = part), one row
        /// per GUID of guidsXml (&lt;DataSet&gt;&lt;Item&gt;&lt;GUID&gt;…&lt;/GUID&gt;&lt;/Item&gt;…&lt;/DataSet&gt;)
        /// that has status rows: the row with the highest StatusOrder. Rows come in the order of
        /// guidsXml; contract IDs and GUIDs are compared ignoring case. The columns are those of the
        /// database's MarkStatus table.
        /// </summary>
        public DataSet GetMarkStatusForTekla(string contractId, byte teklaObjectType, string guidsXml)
        {
            DataSet database = DatabaseFile.Load(mConnectionString);
            DataTable statuses = DatabaseFile.GetTable(database, DatabaseFile.MarkStatusTableName, "ContractID", "TeklaObjectType", "GUID", "StatusOrder");

            Dictionary<string, DataRow> highestRows = new Dictionary<string, DataRow>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow row in statuses.Rows)
            {
                string guid = row["GUID"] as string;
                if (guid == null
                    || row["TeklaObjectType"] == DBNull.Value
                    || Convert.ToInt32(row["TeklaObjectType"]) != teklaObjectType
                    || !string.Equals(row["ContractID"] as string, contractId, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                DataRow highest;
                if (!highestRows.TryGetValue(guid, out highest) || GetStatusOrder(row) > GetStatusOrder(highest))
                {
                    highestRows[guid] = row;
                }
            }

            DataTable result = statuses.Clone();
            HashSet<string> added = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (string guid in ReadGuids(guidsXml))
            {
                DataRow highest;
                if (added.Add(guid) && highestRows.TryGetValue(guid, out highest))
                {
                    result.ImportRow(highest);
                }
            }

            DataSet resultSet = new DataSet();
            resultSet.Tables.Add(result);
            return resultSet;
        }

        /// <summary>
        /// The StatusOrder of a status row; a missing value ranks lowest.
        /// </summary>
        private static int GetStatusOrder(DataRow row)
        {
            return row["StatusOrder"] == DBNull.Value ? int.MinValue : Convert.ToInt32(row["StatusOrder"]);
        }

        /// <summary>
        /// The GUIDs of a &lt;DataSet&gt;&lt;Item&gt;&lt;GUID&gt;…&lt;/GUID&gt;&lt;/Item&gt;…&lt;/DataSet&gt; string, in order.
        /// </summary>
        private static List<string> ReadGuids(string guidsXml)
        {
            List<string> guids = new List<string>();
            if (string.IsNullOrWhiteSpace(guidsXml))
            {
                return guids;
            }

            XmlDocument document = new XmlDocument();
            document.LoadXml(guidsXml);
            foreach (XmlNode node in document.SelectNodes("/DataSet/Item/GUID"))
            {
                string guid = node.InnerText.Trim();
                if (guid.Length > 0)
                {
                    guids.Add(guid);
                }
            }

            return guids;
        }
    }
}
