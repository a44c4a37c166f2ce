/*
 * Drives the connection settings form in both of its modes and checks the XML file it saves for
 * each model under the common application data folder. The LAN test gives a repository folder as
 * the server, opens the database and contract lists, saves, and then constructs a new form to
 * check that the saved choices come back. The web service test saves an address and a proxy and
 * checks that only a WebService element is written. Both tests delete the model's settings folder
 * once their checks pass.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace BIMReview.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// The model name is one of the folder levels, so each model keeps its own settings file;
        /// the test model's Name picks it.
        /// </summary>
        private static string SettingsFile(string modelName)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "LorviVia Software Ltd", "BIMReview", "BrivoRixTekla_Connections", modelName, "BrivoRixConnectionSettings.xml");
        }

        [Fact]
        public void LanSettingsListDatabasesAndContractsAndAreSavedAndReloaded()
        {
            using (var model = new TestModel())
            {
                // The server is given as a folder path under the repository's examples.
                string server = Path.Combine(TestModel.RepositoryRoot, "examples", "database");
                using (var form = new BrivoRixSettingsForm())
                {
                    form.Show();
                    var serverCombo = TestModel.Field<ComboBox>(form, "mServerCombo");
                    var databaseCombo = TestModel.Field<ComboBox>(form, "mDatabaseCombo");
                    var contractCombo = TestModel.Field<ComboBox>(form, "mContractCombo");
                    serverCombo.Text = server;
                    // The lists are filled when a drop-down opens, so DropDown must come before
                    // Items is read.
                    TestModel.DropDown(databaseCombo);
                    Assert.Equal(new[] { "BRIVORIX", "TRAINING" }, databaseCombo.Items.Cast<string>());
                    databaseCombo.SelectedItem = "BRIVORIX";
                    TestModel.DropDown(contractCombo);
                    Assert.Equal(new[] { "C1001", "C1002" }, contractCombo.Items.Cast<string>());
                    // Each opening lists the chosen database's contracts only.
                    databaseCombo.SelectedItem = "TRAINING";
                    TestModel.DropDown(contractCombo);
                    Assert.Equal(new[] { "T1" }, contractCombo.Items.Cast<string>());
                    // Going back to the first database lists its two contracts again, not a mix of
                    // both databases.
                    databaseCombo.SelectedItem = "BRIVORIX";
                    TestModel.DropDown(contractCombo);
                    Assert.Equal(new[] { "C1001", "C1002" }, contractCombo.Items.Cast<string>());
                    contractCombo.SelectedItem = "C1002";
                    // OK saves the file, and the using block disposes the form before the file is
                    // read.
                    TestModel.Field<Button>(form, "mOKButton").PerformClick();
                }

                XElement xml = XElement.Load(SettingsFile(model.Name));
                Assert.Equal("C1002", (string)xml.Attribute("Contract"));
                Assert.Equal(server, (string)xml.Element("SQLDirect").Attribute("Server"));
                Assert.Equal("BRIVORIX", (string)xml.Element("SQLDirect").Attribute("Database"));
                // No security option was touched, so the saved value is False.
                Assert.Equal("False", (string)xml.Element("SQLDirect").Attribute("SQLSecurity"));

                // The new form is never shown, so the saved values must be loaded when it is
                // constructed.
                using (var reopened = new BrivoRixSettingsForm())
                {
                    Assert.Equal(server, TestModel.Field<ComboBox>(reopened, "mServerCombo").Text);
                    Assert.Equal("BRIVORIX", TestModel.Field<ComboBox>(reopened, "mDatabaseCombo").Text);
                    Assert.Equal("C1002", TestModel.Field<ComboBox>(reopened, "mContractCombo").Text);
                }
                // Removes the model's settings folder, so a later test does not start from a saved
                // file.
                Directory.Delete(Path.GetDirectoryName(SettingsFile(model.Name)), true);
            }
        }

        [Fact]
        public void WebServiceSettingsAreSavedInTheWebServiceForm()
        {
            using (var model = new TestModel())
            {
                using (var form = new BrivoRixSettingsForm())
                {
                    form.Show();
                    // Choosing the web mode makes the form write WebService settings in place of
                    // SQLDirect, as the Null check below confirms.
                    TestModel.Field<RadioButton>(form, "mWebRadioButton").Checked = true;
                    TestModel.Field<TextBox>(form, "mAddressTextbox").Text = "file:///srv/brivorix/BRIVORIX.xml";
                    TestModel.Field<CheckBox>(form, "mProxyCheckBox").Checked = true;
                    TestModel.Field<TextBox>(form, "mProxyServerTextbox").Text = "proxy.local";
                    // The contract is typed into the combo rather than chosen from a list.
                    TestModel.Field<ComboBox>(form, "mContractCombo").Text = "C1001";
                    TestModel.Field<Button>(form, "mOKButton").PerformClick();
                }

                XElement xml = XElement.Load(SettingsFile(model.Name));
                // Only the chosen mode's element is written.
                Assert.Null(xml.Element("SQLDirect"));
                XElement webService = xml.Element("WebService");
                Assert.Equal("file:///srv/brivorix/BRIVORIX.xml", (string)webService.Attribute("Address"));
                // Booleans are saved as the text True or False.
                Assert.Equal("True", (string)webService.Attribute("UseProxy"));
                Assert.Equal("proxy.local", (string)webService.Attribute("Server"));
                Directory.Delete(Path.GetDirectoryName(SettingsFile(model.Name)), true);
            }
        }
    }
}
