// Stand-in for the production-database client (ACELibrary): its connection settings, used here to
// find the DataSet XML file that plays the database.
namespace ACELibrary
{
    /// <summary>
    /// Connection settings shared by every database call of the process.
    /// </summary>
    public static class Shared
    {
        /// <summary>
        /// 1 when the database is reached through the web address (here: a path or file: URI of the
        /// database file), 0 for a direct SQL connection string.
        /// </summary>
        public static int UseWebServices { get; set; }

        /// <summary>
        /// The web-service address from the connection settings.
        /// </summary>
        public static string WebAddress { get; set; }

        /// <summary>
        /// Whether the web service is reached through a proxy (kept, not used by the stand-in).
        /// </summary>
        public static bool UseProxy { get; set; }

        /// <summary>
        /// The proxy user name.
        /// </summary>
        public static string ProxyUsername { get; set; }

        /// <summary>
        /// The proxy password.
        /// </summary>
        public static string ProxyPassword { get; set; }

        /// <summary>
        /// The proxy server address.
        /// </summary>
        public static string ProxyServer { get; set; }

        /// <summary>
        /// The proxy user's domain.
        /// </summary>
        public static string ProxyDomain { get; set; }
    }
}
