/*
 * Loads, edits and saves one XML connection file per Tekla model, choosing between a direct SQL
 * Server connection and a web-service address with optional proxy. The constructor finds the file
 * by model name and ParseSettingsXml copies its values into the controls. ToggleControlState and
 * its two helpers enable only the controls for the chosen mode and checkboxes, and the event
 * handlers call them again as the user changes options. The server, database and contract lists
 * fill on demand from their DropDown handlers, each step using the previous selection. OK calls
 * WriteConnectionSettingsXml, which saves to the same path layout the constructor reads.
 */
using System;
using System.Data.Sql;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Tekla.Structures.Plugins;
using Tekla.Structures.Dialog;
using ACELibrary.SystemSettings;
using System.Data;
using Tekla.Structures.Model;

namespace BIMReview
{
    public partial class BrivoRixSettingsForm : PluginFormBase
    {
        public BrivoRixSettingsForm()
        {
            InitializeComponent();
            // Applies the designer default, LAN checked, so the web-service controls start
            // disabled even when no saved file exists.
            ToggleControlState(mLANRadioButton.Checked);

            string appData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"LorviVia Software Ltd\BIMReview\");
            string rootDirectoryPath = Path.Combine(appData, @"BrivoRixTekla_Connections");
            // GetModelName falls back to "Global" when no model is connected, so unconnected
            // sessions share a single settings folder.
            string modelName = this.GetModelName();
            if (!string.IsNullOrWhiteSpace(modelName))
            {
                string modelDirectoryPath = Path.Combine(rootDirectoryPath, modelName);
                if (Directory.Exists(modelDirectoryPath))
                {
                    string settingsXmlPath = Path.Combine(modelDirectoryPath, @"BrivoRixConnectionSettings.xml");
                    // The file is read only if the model's folder exists;
                    // WriteConnectionSettingsXml creates the folder and the file together.
                    this.ParseSettingsXml(settingsXmlPath);
                }
            }
        }

        /// <summary>
        /// Expects a root element with a Contract attribute and either a SQLDirect or a WebService
        /// child; SQLDirect wins when both are present. A root with neither child changes no mode
        /// and keeps the current radio state.
        /// </summary>
        private void ParseSettingsXml(string settingsXmlPath)
        {
            XElement xml = XElement.Load(settingsXmlPath);

            // The saved value is added to the list first because SelectedItem only accepts an
            // object that is already in Items.
            this.mContractCombo.Items.Add(xml.Attribute("Contract").Value);
            this.mContractCombo.SelectedItem = xml.Attribute("Contract").Value;

            XElement sqlDirectXml = xml.Element("SQLDirect");
            if (sqlDirectXml == null)
            {
                XElement webServiceXml = xml.Element("WebService");
                if (webServiceXml != null)
                {
                    // Setting Checked raises RadioButton_CheckedChanged, so the control states are
                    // toggled partway through loading.
                    this.mWebRadioButton.Checked = true;
                    this.mAddressTextbox.Text = webServiceXml.Attribute("Address").Value;
                    // Compares against bool.TrueString ("True"), the text that bool.ToString
                    // writes when saving, so any other text reads as false.
                    this.mProxyCheckBox.Checked = webServiceXml.Attribute("UseProxy").Value == bool.TrueString;
                    if (this.mProxyCheckBox.Checked)
                    {
                        // Proxy fields are always written but read back only when UseProxy is
                        // true, so the boxes stay empty for a saved false.
                        this.mProxyUsernameTextbox.Text = webServiceXml.Attribute("Username").Value;
                        this.mProxyPasswordTextbox.Text = webServiceXml.Attribute("Password").Value;
                        this.mProxyServerTextbox.Text = webServiceXml.Attribute("Server").Value;
                        this.mProxyDomainTextbox.Text = webServiceXml.Attribute("Domain").Value;
                    }
                }
            }
            else
            {
                this.mLANRadioButton.Checked = true;
                this.mServerCombo.Items.Add(sqlDirectXml.Attribute("Server").Value);
                this.mServerCombo.SelectedItem = sqlDirectXml.Attribute("Server").Value;
                this.mDatabaseCombo.Items.Add(sqlDirectXml.Attribute("Database").Value);
                this.mDatabaseCombo.SelectedItem = sqlDirectXml.Attribute("Database").Value;
                this.mSecurityCheckBox.Checked = sqlDirectXml.Attribute("SQLSecurity").Value == bool.TrueString;
                if (this.mSecurityCheckBox.Checked)
                {
                    // As with the proxy, credentials are loaded only when SQLSecurity is "True".
                    this.mUsernameTextbox.Text = sqlDirectXml.Attribute("Username").Value;
                    this.mPasswordTextbox.Text = sqlDirectXml.Attribute("Password").Value;
                }
            }

            // A final toggle after every value is set, so enabled states match the loaded
            // checkboxes as well as the mode.
            this.ToggleControlState(mLANRadioButton.Checked);
        }

        /// <summary>
        /// The two modes are exclusive: a true value enables the server, database and security
        /// controls and disables the address and proxy controls, and false does the reverse. The
        /// helpers below then apply each checkbox on top of the mode.
        /// </summary>
        private void ToggleControlState(bool sqlDirect)
        {
            this.mAddressLabel.Enabled = !sqlDirect;
            this.mAddressTextbox.Enabled = !sqlDirect;
            this.mProxyCheckBox.Enabled = !sqlDirect;
            this.ToggleProxyControls(sqlDirect, this.mProxyCheckBox.Checked);

            this.mServerLabel.Enabled = sqlDirect;
            this.mServerCombo.Enabled = sqlDirect;
            this.mDatabaseLabel.Enabled = sqlDirect;
            this.mDatabaseCombo.Enabled = sqlDirect;
            this.mSecurityCheckBox.Enabled = sqlDirect;
            this.ToggleSecurityControls(sqlDirect, this.mSecurityCheckBox.Checked);
        }

        private void ToggleSecurityControls(bool sqlDirect, bool useSQLSecurity)
        {
            // The credential boxes need both LAN mode and SQL security; with LAN off they stay
            // disabled whatever the checkbox shows.
            this.mUsernameLabel.Enabled = useSQLSecurity & sqlDirect;
            this.mUsernameTextbox.Enabled = useSQLSecurity & sqlDirect;
            this.mPasswordLabel.Enabled = useSQLSecurity & sqlDirect;
            this.mPasswordTextbox.Enabled = useSQLSecurity & sqlDirect;
        }

        private void ToggleProxyControls(bool sqlDirect, bool useProxy)
        {
            // The proxy fields need both web mode and the proxy checkbox, mirroring the SQL
            // credential rule.
            this.mProxyServerLabel.Enabled = useProxy && !sqlDirect;
            this.mProxyServerTextbox.Enabled = useProxy && !sqlDirect;
            this.mProxyUsernameLabel.Enabled = useProxy && !sqlDirect;
            this.mProxyUsernameTextbox.Enabled = useProxy && !sqlDirect;
            this.mProxyPasswordLabel.Enabled = useProxy && !sqlDirect;
            this.mProxyPasswordTextbox.Enabled = useProxy && !sqlDirect;
            this.mProxyDomainLabel.Enabled = useProxy && !sqlDirect;
            this.mProxyDomainTextbox.Enabled = useProxy && !sqlDirect;
        }

        private void PopulateServersCombo()
        {
            this.mServerCombo.Items.Clear();
            // Sorts the discovered sources by server and then instance name, so entries appear in
            // that order.
            DataRow[] rows = SqlDataSourceEnumerator.Instance.GetDataSources().Select(null, "ServerName,InstanceName", DataViewRowState.CurrentRows);
            foreach (DataRow dr in rows)
            {
                // Sources without a named instance are skipped, so only "server\instance" entries
                // are offered.
                if (DBNull.Value.Equals(dr["InstanceName"]))
                {
                    continue;
                }
                else
                {
                    // Keeps only versions whose text starts with 9., 10., 11. or 12.; for example
                    // "11.0.2100.60" is added and "13.0.1601.5" is skipped.
                    if (dr["Version"].ToString().StartsWith("9.") || dr["Version"].ToString().StartsWith("10.") || dr["Version"].ToString().StartsWith("11.") || dr["Version"].ToString().StartsWith("12."))
                    {
                        mServerCombo.Items.Add(dr["ServerName"].ToString() + "\\" + dr["InstanceName"].ToString());
                    }
                }
            }
        }

        private string GetConnectionString()
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            // The combo's Text is used, so a server typed by hand works as well as one picked from
            // the list.
            builder.DataSource = mServerCombo.Text;
            if (mSecurityCheckBox.Checked)
            {
                builder.UserID = mUsernameTextbox.Text;
                builder.Password = mPasswordTextbox.Text;
            }
            else
            {
                // Without the SQL Security box, Windows authentication is used and the username
                // and password boxes are ignored.
                builder.IntegratedSecurity = true;
            }

            // A 5-second connect timeout keeps the dropdown handlers from blocking the form for
            // long on an unreachable server.
            builder.ConnectTimeout = 5;

            // A trailing semicolon is appended to the builder's string before it is passed on.
            return builder.ConnectionString + ";";
        }

        private void PopulateDatabasesCombo()
        {
            string connectionString = this.GetConnectionString();
            try
            {
                // The list is cleared before the query, so a failed lookup leaves it empty or
                // partly filled rather than stale.
                this.mDatabaseCombo.Items.Clear();

                ACELibrary.SystemSettings.SystemTools systemTools = new ACELibrary.SystemSettings.SystemTools("admin", connectionString);
                DataTable dt = systemTools.GetServerDatabases();

                foreach (DataRow dr in dt.Rows)
                {
                    this.mDatabaseCombo.Items.Add(dr["Name"].ToString());
                }
            }
            catch
            {
                return;
            }
        }

        private void PopulateContractsCombo()
        {
            try
            {
                // Starts from the server connection string and adds the chosen database as the
                // initial catalog, so contracts come from that database.
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(this.GetConnectionString());
                builder.InitialCatalog = this.mDatabaseCombo.Text;
                string connectionString = builder.ConnectionString;
                this.mContractCombo.Items.Clear();
                Lookup lookup = new Lookup("Admin", connectionString);

                DataSet dt = lookup.GetExtendedLookup("CONTRACT", 0);

                // Only the first table of the returned set is read, taking its LookupValue column.
                foreach (DataRow dr in dt.Tables[0].Rows)
                {
                    this.mContractCombo.Items.Add(dr["LookupValue"].ToString());
                }
            }
            catch (Exception)
            {
            }
        }

        private string GetModelName()
        {
            try
            {
                Tekla.Structures.Model.Model model = new Tekla.Structures.Model.Model();

                // Asks the model for its name only while a connection to it is reported.
                if (model.GetConnectionStatus())
                {
                    return model.GetInfo().ModelName;
                }
            }
            catch (Exception e)
            {
                // Errors are shown to the user and then treated like no connection, returning the
                // same fallback name.
                MessageBox.Show(e.Message);
            }

            return "Global";
        }

        private void WriteConnectionSettingsXml()
        {
            XElement xml = new XElement("Connection");

            xml.Add(new XAttribute("Contract", this.mContractCombo.Text));

            // Only the active mode's element is written, so saving in one mode drops the settings
            // saved for the other.
            if (this.mLANRadioButton.Checked)
            {
                XElement sqlDirectXml = new XElement("SQLDirect");

                sqlDirectXml.Add(new XAttribute("Server", this.mServerCombo.Text));
                sqlDirectXml.Add(new XAttribute("Database", this.mDatabaseCombo.Text));

                sqlDirectXml.Add(new XAttribute("SQLSecurity", this.mSecurityCheckBox.Checked.ToString()));
                // Credentials are written even when SQL security is off; ParseSettingsXml reads
                // them back only when it is on.
                sqlDirectXml.Add(new XAttribute("Username", this.mUsernameTextbox.Text));
                sqlDirectXml.Add(new XAttribute("Password", this.mPasswordTextbox.Text));

                xml.Add(sqlDirectXml);
            }
            else
            {
                XElement webServiceXml = new XElement("WebService");

                webServiceXml.Add(new XAttribute("Address", this.mAddressTextbox.Text));

                webServiceXml.Add(new XAttribute("UseProxy", this.mProxyCheckBox.Checked.ToString()));
                webServiceXml.Add(new XAttribute("Server", this.mProxyServerTextbox.Text));
                webServiceXml.Add(new XAttribute("Username", this.mProxyUsernameTextbox.Text));
                webServiceXml.Add(new XAttribute("Password", this.mProxyPasswordTextbox.Text));
                webServiceXml.Add(new XAttribute("Domain", this.mProxyDomainTextbox.Text));

                xml.Add(webServiceXml);
            }

            string appData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"LorviVia Software Ltd\BIMReview\");
            string rootDirectoryPath = Path.Combine(appData, @"BrivoRixTekla_Connections");
            // GetModelName runs again here, so the folder follows the model open at save time, not
            // the one at load time.
            string modelDirectoryPath = Path.Combine(rootDirectoryPath, this.GetModelName());

            if (!Directory.Exists(modelDirectoryPath))
            {
                // Creates any missing parent folders as well; Save then overwrites an existing
                // file.
                Directory.CreateDirectory(modelDirectoryPath);
            }

            xml.Save(Path.Combine(modelDirectoryPath, @"BrivoRixConnectionSettings.xml"));
        }

        private void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            this.ToggleControlState(mLANRadioButton.Checked);
        }

        private void SecurityCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.ToggleSecurityControls(mLANRadioButton.Checked, mSecurityCheckBox.Checked);
        }

        private void ProxyCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.ToggleProxyControls(mLANRadioButton.Checked, mProxyCheckBox.Checked);
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            // The file is written before the form closes; an exception while saving stops the
            // close.
            this.WriteConnectionSettingsXml();
            this.Close();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ServerCombo_DropDown(object sender, EventArgs e)
        {
            // With zero or one item, such as the single server loaded from the file, the network
            // is searched; a list of two or more is reused as it is.
            if (this.mServerCombo.Items.Count <= 1)
            {
                this.PopulateServersCombo();
            }
        }

        private void DatabaseCombo_DropDown(object sender, EventArgs e)
        {
            // Databases and contracts are requeried on every dropdown, so they follow the latest
            // server, credentials and database choice.
            this.PopulateDatabasesCombo();
        }

        private void ContractCombo_DropDown(object sender, EventArgs e)
        {
            this.PopulateContractsCombo();
        }
    }
}
