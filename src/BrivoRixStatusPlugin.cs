using Tekla.Structures;
using Tekla.Structures.Model;
using Tekla.Structures.Model.Operations;
using Tekla.Structures.Plugins;
using Tekla.Structures.Model.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using ACELibrary.ContractManagement.Detailed;
using ACELibrary;
using System.Data;
using System.Xml;
using System.Xml.Linq;
using System.Threading;

namespace BIMReview
{
    [Plugin("BRIVORIX Status")]
    [PluginUserInterface("BIMReview.StatusPluginForm")]
    [InputObjectDependency(InputObjectDependency.DEPENDENT)]
    public class BrivoRixStatusPlugin : PluginBase
    {
        /// <summary>
        /// This source is written verbatim to a .cs file in every macro directory and then run by
        /// file name. It opens the properties dialog for the selected object and switches the
        /// assembly and part tabs.
        /// </summary>
        readonly string SHOW_USER_PROPS_MACRO =
        "namespace Tekla.Technology.Akit.UserScript" + Environment.NewLine +
        "{" + Environment.NewLine +
        "public class Script" + Environment.NewLine +
        "{" + Environment.NewLine +
        "public static void Run(Tekla.Technology.Akit.IScript akit)" + Environment.NewLine +
        "{" + Environment.NewLine +
        "akit.Callback(\"acmd_display_selected_object_dialog\", \"object_attr\", \"View_01 window_1\");" + Environment.NewLine +
        "akit.TabChange(\"steelassembly_1\", \"tw\", \"tab203\");" + Environment.NewLine +
        "akit.TabChange(\"beam_1\", \"tw\", \"tab204\");" + Environment.NewLine +
        "akit.TabChange(\"column_1\", \"tw\", \"tab204\");" + Environment.NewLine +
        "akit.TabChange(\"contourplate_1\", \"tw\", \"tab204\");" + Environment.NewLine + 
        "}" + Environment.NewLine +
        "}" + Environment.NewLine +
        "}";
        
        
        #region DefineInput - The definition of picking information
        public override List<InputDefinition> DefineInput()
        {
            // No picking is defined because Run reads the user's current selection itself.
            return new List<InputDefinition>();
        }
        #endregion //DefineInput

        #region Run
        /// <summary>
        /// Get the status of selected TS parts from the Brivorix database and write to UDAs
        /// </summary>
        /// <param name="Input">The input</param>
        /// <returns>Operation successful?</returns>
        public override bool Run(List<InputDefinition> Input)
        {
            try
            {
                // Connect to the model
                Model teklaModel;
                try
                {
                    teklaModel = new Model();
                    // Without a running model there is nothing to read or write, so Run stops
                    // before touching the selection.
                    if (!teklaModel.GetConnectionStatus())
                    {
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return false;
                }

                // Get the list of selected items, or the entire model if nothing is selected
                ArrayList selectedAssemblyIdentifiers = new ArrayList();
                ArrayList selectedPartIdentifiers = new ArrayList();
                // Anything that is not an Assembly goes into the part list.
                ModelObjectEnumerator selectedObjects = new Tekla.Structures.Model.UI.ModelObjectSelector().GetSelectedObjects();
                while (selectedObjects.MoveNext())
                {
                    if (selectedObjects.Current is Assembly)
                    {
                        selectedAssemblyIdentifiers.Add(selectedObjects.Current.Identifier);
                    }
                    else
                    {
                        selectedPartIdentifiers.Add(selectedObjects.Current.Identifier);
                    }
                }

                // If nothing is selected, use the entire model
                if (selectedAssemblyIdentifiers.Count == 0 && selectedPartIdentifiers.Count == 0)
                {
                    // The whole model is used only when the selection is empty, and then every
                    // Part and Assembly is included.
                    Tekla.Structures.Model.ModelObjectSelector modelObjectSelector = teklaModel.GetModelObjectSelector();
                    selectedObjects = modelObjectSelector.GetAllObjectsWithType(new Type[] { typeof(Part), typeof(Assembly) });
                    while (selectedObjects.MoveNext())
                    {
                        if (selectedObjects.Current is Assembly)
                        {
                            selectedAssemblyIdentifiers.Add(selectedObjects.Current.Identifier);
                        }
                        else
                        {
                            selectedPartIdentifiers.Add(selectedObjects.Current.Identifier);
                        }
                    }
                }

                // Get Contract/Project ID from Connection Settings XML file
                string contractProjectConnectionString = GetConnectionStringFromSettingsXml(teklaModel.GetInfo().ModelName);

                // Null means either no settings file or a file with neither SQLDirect nor
                // WebService. The lookup is then skipped, but views are still redrawn and the
                // dialog can still open.
                if (contractProjectConnectionString != null)
                    GetBrivoRixStatusForSelectedItems(teklaModel, selectedAssemblyIdentifiers, selectedPartIdentifiers, contractProjectConnectionString);

                // Redraw all visible views
                ModelViewEnumerator viewEnumerator = ViewHandler.GetVisibleViews();
                while (viewEnumerator.MoveNext())
                {
                    if (viewEnumerator.Current != null)
                    {
                        ViewHandler.RedrawView(viewEnumerator.Current);
                    }
                }

                // Show the User dialog if a single item was selected
                if (selectedAssemblyIdentifiers.Count == 1 || selectedPartIdentifiers.Count == 1)
                {
                    // A single assembly takes precedence. For example, one assembly and five parts
                    // opens the assembly, while three assemblies and one part opens the part.
                    ModelObject selectedModelObject = teklaModel.SelectModelObject(selectedAssemblyIdentifiers.Count == 1 ? (Identifier)selectedAssemblyIdentifiers[0] : (Identifier)selectedPartIdentifiers[0]);
                    if (selectedModelObject is Assembly || selectedModelObject is Part)
                    {
                        Tekla.Structures.Model.UI.ModelObjectSelector modelObjectSelector = new Tekla.Structures.Model.UI.ModelObjectSelector();
                        ArrayList selectObject = new ArrayList { selectedModelObject };
                        // The object is reselected so the macro's dialog shows it rather than the
                        // rest of the earlier selection.
                        modelObjectSelector.Select(selectObject);

                        // Open the dialog - store the file in each folder on the XS_MACRO_DIRECTORY list
                        string xsMacroDirectory = string.Empty;
                        TeklaStructuresSettings.GetAdvancedOption("XS_MACRO_DIRECTORY", ref xsMacroDirectory);
                        // XS_MACRO_DIRECTORY is a semicolon-separated list. Empty entries are
                        // dropped, and an empty option writes no file.
                        string[] macroDirectories = xsMacroDirectory.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string macroDirectory in macroDirectories)
                        {
                            // The file name must match the one passed to RunMacro in
                            // DisplayUDADialog.
                            string fileName = Path.Combine(macroDirectory, "modeling\\Show BrivoRix Props.cs");
                            // A directory without a modeling subfolder is skipped.
                            if (!Directory.Exists(Path.Combine(macroDirectory, "modeling")))
                                continue;
                            File.Delete(fileName);
                            using (StreamWriter streamWriter = new StreamWriter(fileName, false))
                            {
                                streamWriter.Write(SHOW_USER_PROPS_MACRO);
                                streamWriter.Close();
                            }

                        }

                        // This shut the plug-in dialog, allows time for the Tekla command to be called and for the macro to start and allows the macro to call the Tekla command

                        Thread newThread = new Thread(new ThreadStart(DisplayUDADialog)); // Create new thread before
                        // Run does not wait for this thread, so the macro's outcome is never
                        // reported back.
                        newThread.Start();
                        Thread.SpinWait(10);



                    }
                }
                 // This is also reached when no settings file was found and nothing was updated.
                 return true;
            }
            catch (ApplicationException ex)
            {
                // Later failures show their message, as the connection failure above does.
                MessageBox.Show(ex.Message);
                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        public static void DisplayUDADialog ()
        {
            Operation.RunMacro("Show BrivoRix Props.cs");
        }

        /// <summary>
        /// Lookup order: BrivoRixTekla_Connections\&lt;model name&gt;\BrivoRixConnectionSettings.xml
        /// first, then BrivoRixTekla_Connections\Global\BrivoRixConnectionSettings.xml. The first
        /// file that exists wins, and the model name is used as a folder name.
        /// </summary>
        public static string GetConnectionStringFromSettingsXml(string teklaModelName)
        {
            // Specify the relative path of the folder where the user settings XML file is stored
            string relativePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                @"LorviVia Software Ltd\BIMReview\");

            // If a connection XML file exists for the Tekla Model, get data from that XML file
            string relativeConnectionsFolderPath = Path.Combine(relativePath, "BrivoRixTekla_Connections");
            string relativePathToFolder = Path.Combine(relativeConnectionsFolderPath, teklaModelName);
            string settingsXmlPath = Path.Combine(relativePathToFolder, "BrivoRixConnectionSettings.xml");
            if (File.Exists(settingsXmlPath))
            {
                return ParseSettingsXml(settingsXmlPath);
            }
            else
            {
                // Get data from the Global Settings XML file
                relativePathToFolder = Path.Combine(relativeConnectionsFolderPath, "Global");
                settingsXmlPath = Path.Combine(relativePathToFolder, "BrivoRixConnectionSettings.xml");
                if (File.Exists(settingsXmlPath))
                {
                    return ParseSettingsXml(settingsXmlPath);
                }

            }

            // No connection settings file was found, so return null
            return null;
        }

        /// <summary>
        /// Parse the connection settings XML file a return the connection string
        /// </summary>
        private static string ParseSettingsXml(string settingsXmlPath)
        {
            // Malformed XML, or a missing required attribute, throws from here up to Run's catch,
            // which shows the message and returns false.
            XElement xelem = XElement.Load(settingsXmlPath);

            // Get the Contract ID
            string contractId = xelem.Attribute("Contract").Value;

            // Connect to SQL direct to the local Brivorix database
            XElement connectionXml = xelem.Element("SQLDirect");
            // When both elements are present, SQLDirect is used and WebService is ignored.
            if (connectionXml == null)
            {
                // Use the web-service to connect to an Azure hosted Brivorix database.
                // Check if this machine is connected to WebServices
                connectionXml = xelem.Element("WebService");
                if (connectionXml != null)
                {
                    // Connect using OData Service
                    Shared.UseWebServices = 1;

                    // Get the webservice address
                    string webAddress = connectionXml.Attribute("Address").Value;
                    Shared.WebAddress = webAddress;

                    // Get if we are using a proxy
                    string useProxy = connectionXml.Attribute("UseProxy").Value;
                    // The comparison is case-sensitive, so only "True" enables the proxy; "true"
                    // or a missing value-less setting counts as false.
                    Shared.UseProxy = useProxy == bool.TrueString;

                    if (useProxy == bool.TrueString)
                    {
                        // Get Proxy settings
                        string proxyServer = connectionXml.Attribute("Server").Value;
                        string proxyUsername = connectionXml.Attribute("Username").Value;
                        string proxyPassword = connectionXml.Attribute("Password").Value;
                        string proxyDomain = connectionXml.Attribute("Domain").Value;
                        Shared.ProxyUsername = proxyUsername;
                        Shared.ProxyPassword = proxyPassword;
                        Shared.ProxyServer = proxyServer;
                        Shared.ProxyDomain = proxyDomain;
                        return contractId + "," + webAddress;
                    }
                    else
                    {

                        return contractId + "," + webAddress;
                    }
                }
            }
            else
            {
                // Initiliase SQL using direct SQL connection
                Shared.UseWebServices = 0;

                // Get the connection details
                string serverName = connectionXml.Attribute("Server").Value;
                string databaseName = connectionXml.Attribute("Database").Value;
                string sqlSecurity = connectionXml.Attribute("SQLSecurity").Value;

                // Only the exact text "True" selects an SQL login; any other value falls back to
                // Windows integrated security.
                if (sqlSecurity == bool.TrueString)
                {
                    string username = connectionXml.Attribute("Username").Value;
                    string password = connectionXml.Attribute("Password").Value;
                    // Result shape: "<contract>,Data Source=<server>;Connect Timeout=60;user
                    // id=<user>;password=<pwd>;Initial Catalog=<db>". Everything up to the first
                    // comma is the contract ID.
                    return contractId + ",Data Source=" + serverName + ";Connect Timeout=60;user id=" + username + ";password=" + password + ";Initial Catalog=" + databaseName;
                }

                return contractId + ",Data Source=" + serverName + ";Integrated Security=SSPI;Connect Timeout=60;Initial Catalog=" + databaseName;
            }
            // Neither SQLDirect nor WebService is present, so this is treated the same as having
            // no settings file.
            return null;
        }

        #endregion //Run

        /// <summary>
        /// This uses a call to the BrivoRix Contract Database to get the status of the selected assemblies and update the BrivoRix specific tags
        /// </summary>
        public void GetBrivoRixStatusForSelectedItems(Model teklaModel, ArrayList selectedAssemblyIdentifiers, ArrayList selectedPartIdentifiers, string contractConnectionString)
        {
            // Get XML string of selected GUIDS
            string guidsXml = GetSelectedGuidXMLString(teklaModel, selectedAssemblyIdentifiers);

            // Get the status values for the selected set of Tekla References for all roles (by passing 2 = Assembly)

            byte TEKLA_ASSEMBLY = 2;
            // The pieces are conn[0] = contract ID and conn[1] = address or SQL connection string.
            // Only the first comma splits, so a comma inside a password or server stays in conn[1].
            string[] conn = contractConnectionString.Split(new[] { ',' }, 2);

            ContractMark brivorixContract = new ContractMark("Admin", conn[1]);
            if (selectedAssemblyIdentifiers.Count > 0)
            {                
                // NB this function returns only one value for each GUID - the HIGHEST value for each GUID. Useful for taking the highest of the two logins for the assemblies
                DataSet markStatusRoleSet = brivorixContract.GetMarkStatusForTekla(conn[0], TEKLA_ASSEMBLY, guidsXml);

                foreach (DataRow roleItem in markStatusRoleSet.Tables[0].Rows)
                {
                    // Each returned row is mapped back to a model object by its GUID, and the cast
                    // assumes that GUID belongs to an assembly.
                    ModelObject modelObject = teklaModel.SelectModelObject(teklaModel.GetIdentifierByGUID(roleItem["GUID"].ToString()));
                    UserAttributeLogic.SetBrivorixRoleAttributes((Assembly)modelObject, roleItem);
                }
            }
            // For each selected part results would only ever be one value, no need to use GetMarkStatusForTeklaUniqueTeklaReference
            // Get selected GUIDS as XML and update user attributes
            if (selectedPartIdentifiers.Count > 0)
            {
                // guidsXml is rebuilt here, so the part query never receives the assembly GUIDs.
                guidsXml = GetSelectedGuidXMLString(teklaModel, selectedPartIdentifiers);

                // Get the status values for the selected set of Tekla References for all roles (by passing 3 = Part)
                const byte PART = 3;
                DataSet markStatusRoleSet = brivorixContract.GetMarkStatusForTekla(conn[0], PART, guidsXml);

                foreach (DataRow roleItem in markStatusRoleSet.Tables[0].Rows)
                {
                    ModelObject modelObject = teklaModel.SelectModelObject(teklaModel.GetIdentifierByGUID(roleItem["GUID"].ToString()));
                    // The cast assumes each returned GUID belongs to a Part.
                    UserAttributeLogic.SetBrivorixRoleAttributes((Part)modelObject, roleItem);
                }
            }
        }

        /// <summary>
        /// The output looks like &lt;?xml version="1.0"
        /// encoding="utf-16"?&gt;&lt;DataSet&gt;&lt;Item&gt;&lt;GUID&gt;…&lt;/GUID&gt;&lt;/Item&gt;…&lt;/DataSet&gt;.
        /// An empty list gives &lt;DataSet /&gt;.
        /// </summary>
        private string GetSelectedGuidXMLString(Model teklaModel, ArrayList selectedIdentifiers)
        {
            // Convert array of Tekla assemlbies to an xml string to pass to SQL server to call our stored procedure
            using (TextWriter sw = new StringWriter())
            {
                using (var xw = XmlWriter.Create(sw))
                {
                    xw.WriteStartElement("DataSet");

                    foreach (Identifier identifier in selectedIdentifiers)
                    {
                        xw.WriteStartElement("Item");
                        xw.WriteElementString("GUID", identifier.GUID.ToString());
                        xw.WriteEndElement();
                    }
                    xw.WriteEndElement();
                }

                // The text is read only after the XmlWriter has been disposed, so all written
                // elements have been flushed into sw.
                return sw.ToString();
            }
        }
    }
}
