/*
 * Lets the user define named bolt sets, each pairing a bolt, washer and nut type from the Tekla
 * bolt catalog, and stores them in Bolt.sets. The constructor picks a folder (the connected
 * model's path, otherwise a shared application-data folder) and makes sure screwdb.lis exists
 * there by writing and running an export macro. It then parses that file, loads saved sets into
 * the grid and fills the dropdown columns. That order matters: loading saved sets appends any of
 * their types missing from the catalog lists, so they are valid dropdown items when the columns
 * are filled. Save and OK both rewrite Bolt.sets from the grid.
 */
using System;
using System.IO;
using System.Xml.Linq;
using System.Windows.Forms;
using Tekla.Structures;
using Tekla.Structures.Model;
using Tekla.Structures.Model.Operations;

namespace BIMReview
{
    /// <summary>
    /// C#/WinForm. Edits the bolt sets saved in the Bolt.sets file.
    /// 
    /// Provides users with the facility to define bolt sets from the
    /// bolt, washer and nut types of the Tekla bolt catalog. 
    /// </summary>
    public partial class BoltSetForm : Form
    {
        /// <summary>
        /// Macro source that invokes the bolt catalog export command; it is written to disk so
        /// RunMacro can find it by file name.
        /// </summary>
        private readonly string EXPORT_BOLT_CATALOG_MACRO = 
            @"namespace Tekla.Technology.Akit.UserScript" + Environment.NewLine +
            @"{" + Environment.NewLine +
            @"public class Script" + Environment.NewLine +
            @"{" + Environment.NewLine +
            @"public static void Run(Tekla.Technology.Akit.IScript akit)" + Environment.NewLine +
            @"{" + Environment.NewLine +
            @"akit.Callback(""acmd_export_screw_database"", """", ""main_frame"");" + Environment.NewLine +
            @"}" + Environment.NewLine +
            @"}" + Environment.NewLine +
            @"}";

        /// <summary>  
        /// Absolute folder path to the current Tekla model.
        /// </summary>
        private string mTeklaModelFolder = string.Empty;

        /// <summary>  
        /// BIMReview data structure containing the lists of bolts, washers and nuts that 
        /// exist in the Tekla model.
        /// </summary>
        private ScrewDbLis mBoltWasherNutList = null;

        /// <summary>
        /// Constructor for form to edit bolt sets for the current Tekla model.
        /// </summary>
        public BoltSetForm()
        {
            // Must come first: the later steps fill the grid and combo columns this creates.
            InitializeComponent();

            try
            {
                Tekla.Structures.Model.Model tsModel = new Tekla.Structures.Model.Model();
                // Without a live model connection, or if the query throws, the shared
                // application-data folder is used instead.
                if (tsModel.GetConnectionStatus())
                {
                    mTeklaModelFolder = tsModel.GetInfo().ModelPath;
                }
                else
                {
                    mTeklaModelFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                        @"BrivoRix Ltd\BIMReview\");
                }
            }
            catch (Exception)
            {
                mTeklaModelFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                       @"BrivoRix Ltd\BIMReview\");
            }
            // The catalog export runs only when this file is missing, so an existing screwdb.lis
            // is reused as is.
            string screwdbPath = Path.Combine(mTeklaModelFolder, "screwdb.lis");
            ExportScrewDbLis(screwdbPath);
            ReadScrewDbLis(screwdbPath);
            ReadDefinedBoltSets();
            PopulateValueLists();
        }

        private void ExportScrewDbLis(string screwdbPath)
        {
            if (!File.Exists(screwdbPath))
            {
                string xsMacroPath = string.Empty;
                TeklaStructuresSettings.GetAdvancedOption("XS_MACRO_DIRECTORY", ref xsMacroPath);
                // XS_MACRO_DIRECTORY may list several folders separated by semicolons; empty
                // entries are dropped, so "a;;b" yields a and b.
                string[] macroPaths = xsMacroPath.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string macroPath in macroPaths)
                {
                    string script = Path.Combine(macroPath, @"modeling\Export Bolt Catalog.cs");
                    if (File.Exists(script))
                    {
                        // Any earlier copy is removed so the file on disk matches the macro text
                        // above.
                        File.Delete(script);
                    }

                    // The script is written only into macro directories with a modeling subfolder.
                    if (Directory.Exists(Path.Combine(macroPath, "modeling")))
                    {
                        using (System.IO.StreamWriter sw = new System.IO.StreamWriter(script,false))
                        {
                            sw.Write(EXPORT_BOLT_CATALOG_MACRO);
                            sw.Close();
                        }
                    }
                }

                // Join blocks the calling thread until the macro call returns, so ReadScrewDbLis
                // runs only after it; if no file appears, the catalog list stays null.
                System.Threading.Thread thread = new System.Threading.Thread(ExportBoltCatalog);
                thread.Start();
                thread.Join();
            }
        }

        public static void ExportBoltCatalog() => Operation.RunMacro("Export Bolt Catalog.cs");
        
        /// <summary>
        /// Leaves mBoltWasherNutList null when the file is missing; later methods test for null and
        /// then add no catalog items.
        /// </summary>
        private void ReadScrewDbLis(string screwdbPath)
        {
            if (File.Exists(screwdbPath))
            {
                mBoltWasherNutList = new ScrewDbLis(screwdbPath);
            }
        }

        /// <summary>
        /// Populate DataGridView's bolt, washer and nut type value lists.
        /// 
        /// Fill bolt, washer and nut name lists in DataGridView dropdowns from 
        /// the screwdb.lis bolt, washer and nut data.
        /// </summary>
        private void PopulateValueLists()
        {
            if (mBoltWasherNutList == null) return;

            // Items are added in list order, including any types appended from saved sets.
            mBoltWasherNutList.BoltTypes.ForEach(boltType => mBoltTypeNameColumn.Items.Add(boltType));
            mBoltWasherNutList.WasherTypes.ForEach(washerType => mWasherTypeNameColumn.Items.Add(washerType));
            mBoltWasherNutList.NutTypes.ForEach(nutType => mNutTypeNameColumn.Items.Add(nutType));
        }

        /// <summary>  
        /// Read Bolt.sets in BrivoRix folder in CommonApplicationData
        /// and populate DataTable on form.
        /// </summary>
        private void ReadDefinedBoltSets()
        { 
            // Bolt.sets always lives under the shared application-data folder, not in the model
            // folder used for screwdb.lis.
            string rootApp = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                       @"BrivoRix Ltd\BIMReview\");
            string defaultBoltSets = Path.Combine(rootApp, @"Tekla\Bolt.sets");
            if (File.Exists(defaultBoltSets))
            {
                XElement teklaBoltSets = XElement.Load(defaultBoltSets);
                foreach (XElement boltSet in teklaBoltSets.Elements("BoltSet"))
                {
                    // Type holds a comma-separated bolt,washer,nut triple as written by
                    // WriteDefinedBoltSets; "B1,,N1" gives an empty washer. Fewer than three
                    // parts, or a missing Name or Type attribute, throws here.
                    string setType = boltSet.Attribute("Type").Value;
                    string[] boltSetComponents = setType.Split(',');
                    mBoltSetGridView.Rows.Add(boltSet.Attribute("Name").Value,
                                              boltSetComponents[0],
                                              boltSetComponents[1],
                                              boltSetComponents[2]);
                    // The row is shown even without a catalog; with one, each saved type not yet
                    // listed is appended once so the combo cells accept it when PopulateValueLists
                    // runs afterwards.
                    if (mBoltWasherNutList == null) continue;

                    if (!mBoltWasherNutList.BoltTypes.Contains(boltSetComponents[0]))
                    {
                        mBoltWasherNutList.BoltTypes.Add(boltSetComponents[0]);
                    }
                    if (!mBoltWasherNutList.WasherTypes.Contains(boltSetComponents[1]))
                    {
                        mBoltWasherNutList.WasherTypes.Add(boltSetComponents[1]);
                    }
                    if (!mBoltWasherNutList.NutTypes.Contains(boltSetComponents[2]))
                    {
                        mBoltWasherNutList.NutTypes.Add(boltSetComponents[2]);
                    }
                }
            }
        }

        /// <summary>  
        /// Create 'BrivoRix Ltd\BIMReview\Tekla' folder if necessary and
        /// save Bolt.sets to this folder.
        /// </summary>
        private void WriteDefinedBoltSets()
        {
            // Rebuilds the whole file from the grid and overwrites it. Rows lacking a name, bolt
            // or nut are skipped, which also drops the grid's empty new-entry row. A missing
            // washer is written as empty, so name S1, bolt B1, no washer and nut N1 give Type
            // "B1,,N1".
            string rootFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), 
                                             @"BrivoRix Ltd\BIMReview\");
            string teklaFolder = Path.Combine(rootFolder, @"Tekla\");
            if (!Directory.Exists(teklaFolder))
            {
                Directory.CreateDirectory(teklaFolder);
            }

            XElement teklaBoltSets = new XElement("BoltSets");
            foreach (DataGridViewRow row in mBoltSetGridView.Rows)
            {
                if (row.Cells[0].Value == null ||
                    row.Cells[1].Value == null ||
                    row.Cells[3].Value == null) continue;

                string setType = $"{row.Cells[1].Value},{row.Cells[2].Value ?? string.Empty},{row.Cells[3].Value}";
                XElement boltSet = new XElement("BoltSet");
                boltSet.Add(new XAttribute("Name", row.Cells[0].Value));
                boltSet.Add(new XAttribute("Type", setType));
                teklaBoltSets.Add(boltSet);
            }
            string outPath = Path.Combine(teklaFolder, "Bolt.sets");
            teklaBoltSets.Save(outPath);
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            WriteDefinedBoltSets();
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            WriteDefinedBoltSets();

            // Setting DialogResult on a modally shown form closes it; Save, by contrast, leaves
            // the dialog open.
            this.DialogResult = DialogResult.OK;
        }
    }
}
