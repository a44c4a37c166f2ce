/*
 * Drives the status plug-in through its dialog against a copy of the example model and checks
 * which user properties it writes from the example database. WriteSettings puts a connection
 * settings file in a folder named after the model or "Global" under the common application data
 * folder. SqlDirect builds the SQL form of the connection; one test builds the web-service form
 * with a file address. RunThroughDialog shows StatusPluginForm and expects it to have hidden
 * itself by the time Show returns. Results are read with TestModel.UserProperty as "Type:Value"
 * text from model.xml. The last test calls GetConnectionStringFromSettingsXml directly to check
 * which settings win and how each form becomes a connection string.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml.Linq;
using ACELibrary;
using Xunit;

namespace BIMReview.Tests
{
    public class StatusTests
    {
        /// <summary>
        /// The example database folder serves as the SQL server name and, as a file URI, as the
        /// web-service address.
        /// </summary>
        private static readonly string Database = Path.Combine(TestModel.RepositoryRoot, "examples", "database");

        private static string ConnectionsFolder(string name)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "LorviVia Software Ltd", "BIMReview", "BrivoRixTekla_Connections", name);
        }

        private static void WriteSettings(string name, XElement connection)
        {
            Directory.CreateDirectory(ConnectionsFolder(name));
            // The Contract attribute becomes the first comma-separated field of the connection
            // string, as the "C1001," prefix asserted below shows.
            new XElement("Connection", new XAttribute("Contract", "C1001"), connection).Save(Path.Combine(ConnectionsFolder(name), "BrivoRixConnectionSettings.xml"));
        }

        private static XElement SqlDirect(string username = "")
        {
            // SQLSecurity is "True" only when a username is given; the password holds a comma, so
            // the connection string test can check that it survives intact.
            return new XElement("SQLDirect", new XAttribute("Server", Database), new XAttribute("Database", "BRIVORIX"),
                new XAttribute("SQLSecurity", username.Length > 0 ? "True" : "False"), new XAttribute("Username", username), new XAttribute("Password", "se,cret"));
        }

        private static string Seconds(int year, int month, int day)
        {
            // The "R" format with the invariant culture round-trips the double, so the text
            // matches the Value attribute written to the model file.
            return new DateTime(year, month, day).Subtract(new DateTime(1970, 1, 1)).TotalSeconds.ToString("R", CultureInfo.InvariantCulture);
        }

        private static void RunThroughDialog()
        {
            using (var form = new StatusPluginForm())
            {
                form.Show();
                // The form is expected to have done its work and hidden itself by the time Show
                // returns.
                Assert.False(form.Visible);
            }
        }

        [Fact]
        public void OneSelectedAssemblyGetsItsHighestStatusRowAndTheUserAttributeMacroIsRun()
        {
            using (var model = new TestModel())
            {
                // An SQL login whose password holds a comma.
                WriteSettings(model.Name, SqlDirect("sa"));
                // Only assembly 201 is selected, so part 101 below must stay without a status.
                File.WriteAllText(Path.Combine(model.Folder, "selection.txt"), "201\n");
                RunThroughDialog();

                // Dates are stored as doubles counting seconds since 1970.
                Assert.Equal("Double:" + Seconds(2026, 1, 26), model.UserProperty(201, "SM_DATE_RELEASED"));
                Assert.Equal("Double:" + Seconds(2026, 2, 24), model.UserProperty(201, "SM_DATE_COMPLETED"));
                Assert.Equal("Integer:0", model.UserProperty(201, "SM_ON_SITE"));
                Assert.Equal("Integer:1", model.UserProperty(201, "SM_ASS_ON_HOLD"));
                Assert.Equal("String:Delivered", model.UserProperty(201, "SM_ASS_CURPRODPRO"));
                Assert.Null(model.UserProperty(101, "SM_PART_CURPRODPRO"));

                string macro = Path.Combine(model.Folder, "macros", "modeling", "Show BrivoRix Props.cs");
                Assert.Contains("acmd_display_selected_object_dialog", File.ReadAllText(macro));
                string log = Path.Combine(model.Folder, "host.log");
                // The macro run can reach the host log after the dialog has closed, so the log is
                // polled for up to about five seconds.
                for (int wait = 0; wait < 50 && !(File.Exists(log) && File.ReadAllText(log).Contains("RunMacro")); wait++)
                {
                    Thread.Sleep(100);
                }
                Assert.Contains("RunMacro " + macro, File.ReadAllText(log));
                Assert.Contains("RedrawView 3d", File.ReadAllText(log));
                // After the update the selection is again just assembly 201.
                Assert.Equal("201", File.ReadAllText(Path.Combine(model.Folder, "selection.txt")).Trim());
                Directory.Delete(ConnectionsFolder(model.Name), true);
            }
        }

        [Fact]
        public void NothingSelectedUpdatesEveryPartAndAssemblyAndSkipsEmptyColumns()
        {
            using (var model = new TestModel())
            {
                // No selection.txt is written here, and the empty username gives the
                // integrated-security form.
                WriteSettings(model.Name, SqlDirect());
                RunThroughDialog();

                Assert.Equal("String:J. Hartley", model.UserProperty(101, "SM_PART_FAB_BY"));
                Assert.Equal("Double:" + Seconds(2026, 2, 10), model.UserProperty(102, "SM_DATE_CUT"));
                Assert.Equal("Integer:1", model.UserProperty(103, "SM_COVERED"));
                // An empty database column writes no property at all, rather than an empty one.
                Assert.Null(model.UserProperty(103, "SM_DATE_CUT"));
                Assert.Equal("String:Painting", model.UserProperty(202, "SM_ASS_CURPRODPRO"));
                Assert.Null(model.UserProperty(202, "SM_DATE_COMPLETED"));
                // The property macro is written only when objects are selected.
                Assert.False(File.Exists(Path.Combine(model.Folder, "macros", "modeling", "Show BrivoRix Props.cs")));
                Directory.Delete(ConnectionsFolder(model.Name), true);
            }
        }

        [Fact]
        public void SeveralSelectedPartsThroughTheWebServiceAddressGetThePartRows()
        {
            using (var model = new TestModel())
            {
                // A file URI to the XML copy of the database lets the web-service form read
                // locally.
                string address = new Uri(Path.Combine(Database, "BRIVORIX.xml")).AbsoluteUri;
                WriteSettings(model.Name, new XElement("WebService", new XAttribute("Address", address), new XAttribute("UseProxy", "False"),
                    new XAttribute("Server", ""), new XAttribute("Username", ""), new XAttribute("Password", ""), new XAttribute("Domain", "")));
                // Only parts 101 and 103 are selected, so part 102 and assembly 201 keep no
                // status.
                File.WriteAllText(Path.Combine(model.Folder, "selection.txt"), "101\n103\n");
                RunThroughDialog();

                Assert.Equal("String:Welding", model.UserProperty(101, "SM_PART_CURPRODPRO"));
                Assert.Equal("Integer:0", model.UserProperty(103, "SM_PART_ON_HOLD"));
                Assert.Null(model.UserProperty(102, "SM_PART_CURPRODPRO"));
                Assert.Null(model.UserProperty(201, "SM_ASS_CURPRODPRO"));
                Directory.Delete(ConnectionsFolder(model.Name), true);
            }
        }

        [Fact]
        public void WithoutSettingsTheModelIsUnchanged()
        {
            using (var model = new TestModel())
            {
                string before = File.ReadAllText(Path.Combine(model.Folder, "model.xml"));
                RunThroughDialog();
                Assert.Equal(before, File.ReadAllText(Path.Combine(model.Folder, "model.xml")));
            }
        }

        [Fact]
        public void SettingsOfTheModelComeBeforeGlobalAndBothFormsParse()
        {
            // A fresh random name has no settings folder of its own at first, so the global
            // settings apply.
            string model = "bimreview-test-" + Guid.NewGuid().ToString("N");
            // A Global settings folder of this machine is moved aside for the test and put back after it.
            string kept = ConnectionsFolder("Global") + ".kept-" + model;
            if (Directory.Exists(ConnectionsFolder("Global")))
            {
                Directory.Move(ConnectionsFolder("Global"), kept);
            }
            try
            {
                WriteSettings("Global", new XElement("WebService", new XAttribute("Address", "file:///db.xml"), new XAttribute("UseProxy", "True"),
                    new XAttribute("Server", "proxy"), new XAttribute("Username", "pu"), new XAttribute("Password", "pp"), new XAttribute("Domain", "pd")));
                // Reading web-service settings also sets Shared.UseWebServices to 1 and stores the
                // proxy server.
                Assert.Equal("C1001,file:///db.xml", BrivoRixStatusPlugin.GetConnectionStringFromSettingsXml(model));
                Assert.Equal(1, Shared.UseWebServices);
                Assert.Equal("proxy", Shared.ProxyServer);

                // Once the model has its own folder, its settings come before the global ones.
                WriteSettings(model, SqlDirect("sa"));
                // The password goes into the string as given, comma and all, after the user id.
                Assert.Equal("C1001,Data Source=" + Database + ";Connect Timeout=60;user id=sa;password=se,cret;Initial Catalog=BRIVORIX",
                    BrivoRixStatusPlugin.GetConnectionStringFromSettingsXml(model));
                Assert.Equal(0, Shared.UseWebServices);

                WriteSettings(model, SqlDirect());
                // Without a username, Integrated Security=SSPI takes the place of the user id and
                // password.
                Assert.Equal("C1001,Data Source=" + Database + ";Integrated Security=SSPI;Connect Timeout=60;Initial Catalog=BRIVORIX",
                    BrivoRixStatusPlugin.GetConnectionStringFromSettingsXml(model));
            }
            finally
            {
                // Both folders are removed even when an assert fails, and a moved-aside global
                // folder is put back.
                Directory.Delete(ConnectionsFolder("Global"), true);
                Directory.Delete(ConnectionsFolder(model), true);
                if (Directory.Exists(kept))
                {
                    Directory.Move(kept, ConnectionsFolder("Global"));
                }
            }
        }
    }
}
