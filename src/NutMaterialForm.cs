/*
 * Shows a grid with one row per bolt standard read from screwdb.lis, where the user picks a nut
 * material and a washer material from the steel materials in Material.lis, and stores the choices
 * as XML in NutMaterial.map under the common application data folder. The constructor picks a
 * working folder, which is the connected model's folder or a fixed folder when there is no
 * connection. When either catalog file is missing there, it writes and runs an export macro to
 * create it, then parses both files. The value lists are filled before the saved map is loaded.
 * Save and OK both write the grid back to the map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Tekla.Structures.Model;
using System.IO;
using System.Xml.Linq;
using Object = System.Object;

namespace BIMReview
{
    public partial class NutMaterialForm : Form
    {
        /// <summary>
        /// Folder where screwdb.lis and Material.lis are looked for and exported to; the
        /// constructor sets it once.
        /// </summary>
        string mTeklaModelFolder = string.Empty;
        /// <summary>
        /// Macro source saved as Export Material Catalog.cs: it opens the material dialog, selects
        /// the relative file name .\Material, then pushes the export button and OK.
        /// </summary>
        readonly string EXPORT_MATERIAL_CATALOG_MACRO = "namespace Tekla.Technology.Akit.UserScript" + Environment.NewLine
                                                     + "{" + Environment.NewLine
                                                     + "public class Script" + Environment.NewLine
                                                     + "{" + Environment.NewLine
                                                     + "public static void Run(Tekla.Technology.Akit.IScript akit)" + Environment.NewLine
                                                     + "{" + Environment.NewLine
                                                     + "akit.Callback(\"acmd_display_mat_dialog\", \"diaModifyMaterialDialog\", \"main_frame\");" + Environment.NewLine
                                                     + "akit.FileSelection(@\".\\Material\");" + Environment.NewLine
                                                     + "akit.PushButton(\"butExport\", \"diaModifyMaterialDialog\");" + Environment.NewLine
                                                     + "akit.PushButton(\"butOk\", \"diaModifyMaterialDialog\");" + Environment.NewLine
                                                     + "}" + Environment.NewLine
                                                     + "}" + Environment.NewLine
                                                     + "}";
        /// <summary>
        /// Macro source saved as Export Bolt Catalog.cs; unlike the material macro it makes a
        /// single callback and selects no file name of its own.
        /// </summary>
        readonly string EXPORT_BOLT_CATALOG_MACRO = "namespace Tekla.Technology.Akit.UserScript" + Environment.NewLine
                                                     + "{" + Environment.NewLine
                                                     + "public class Script" + Environment.NewLine
                                                     + "{" + Environment.NewLine
                                                     + "public static void Run(Tekla.Technology.Akit.IScript akit)" + Environment.NewLine
                                                     + "{" + Environment.NewLine
                                                     + "akit.Callback(\"acmd_export_screw_database\", \"\", \"main_frame\");" + Environment.NewLine
                                                     + "}" + Environment.NewLine
                                                     + "}" + Environment.NewLine
                                                     + "}";
        /// <summary>
        /// Each stays null when its catalog file is still missing after the export attempt; the
        /// constructor and SaveNutMaterialMap both test for that.
        /// </summary>
        MaterialLis mMaterialList = null;
        ScrewDbLis mBoltWasherNutList = null;

        public NutMaterialForm()
        {
            InitializeComponent();

            // An exception while connecting to the model or reading its info leads to the same
            // fallback folder as a missing connection, so the constructor carries on either way.
            try
            {
                Model myModel = new Model();
                if (myModel.GetConnectionStatus())
                {
                    mTeklaModelFolder = myModel.GetInfo().ModelPath;
                }
                else
                {
                    mTeklaModelFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BrivoRix Ltd\\BIMReview\\");
                }
            }
            catch (Exception)
            {
                mTeklaModelFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BrivoRix Ltd\\BIMReview\\");
            }

            // Get the Bolt names from screwdb.lis
            string screwdbPath = Path.Combine(mTeklaModelFolder, "screwdb.lis");
            // Each catalog is exported only when missing and then read, so a missing file gets one
            // chance to be written before it is looked for.
            ExportScrewDbLis(screwdbPath);
            ReadScrewDbLis(screwdbPath);

            // Get the Material names from Material.lis
            string materialPath = Path.Combine(mTeklaModelFolder, "Material.lis");
            ExportMaterialLis(materialPath);
            ReadMaterialLis(materialPath);

            // Without a list (its export macro has not written it yet) the grid stays empty.
            if (mMaterialList == null || mBoltWasherNutList == null) return;

            // Populate the lists
            PopulateValueLists();

            // Load map
            LoadNutMaterialMap();
        }

        /// <summary>
        /// Does nothing when Material.lis already exists. Otherwise it writes the macro into the
        /// modeling subfolder of every directory listed in XS_MACRO_DIRECTORY that has one, then runs it.
        /// </summary>
        private void ExportMaterialLis(string materialPath)
        {
            // An existing Material.lis is never re-exported, so catalog changes in the model are
            // only picked up after the file is removed.
            if (!File.Exists(materialPath))
            {
                // Let's really store the macro in one of Tekla's macro paths
                string xsMacroDirsString = string.Empty;
                // XS_MACRO_DIRECTORY holds folders separated by semicolons; RemoveEmptyEntries
                // drops empty segments, so "a;;b;" yields the two folders a and b.
                Tekla.Structures.TeklaStructuresSettings.GetAdvancedOption("XS_MACRO_DIRECTORY", ref xsMacroDirsString);
                string[] xsMacroDirs = xsMacroDirsString.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                
                foreach (String xsMacroDir in xsMacroDirs)
                {
                    string macroPath = Path.Combine(xsMacroDir, @"modeling\Export Material Catalog.cs");
                    if (File.Exists(macroPath))
                    {
                        File.Delete(macroPath);
                    }
                    // Listed directories without a modeling subfolder are skipped.
                    if (Directory.Exists(Path.Combine(xsMacroDir, "modeling")))
                    {
                        using (StreamWriter vStreamWriter = new StreamWriter(macroPath, false))
                        {
                            vStreamWriter.Write(EXPORT_MATERIAL_CATALOG_MACRO);
                            vStreamWriter.Close();
                        }
                    }
                }
                // RunMacro is called on a separate thread, and Join blocks the constructor until
                // that call returns, so ReadMaterialLis runs only afterwards and finds the file
                // only if the macro has written it by then.
                System.Threading.Thread newthread = new System.Threading.Thread(ExportMaterialCatalog);
                newthread.Start();
                newthread.Join();
            }
        }

        public static void
        ExportMaterialCatalog()
        {
            // The macro is named by file name only, matching the file written into the modeling
            // subfolders above.
            Tekla.Structures.Model.Operations.Operation.RunMacro("Export Material Catalog.cs");
        }

        private void ReadMaterialLis(string materialLisPath)
        {
            // While the file is missing, the list stays null and the constructor returns before
            // filling the grid.
            if (File.Exists(materialLisPath))
            {
                mMaterialList = new MaterialLis(materialLisPath);
            }
        }

        /// <summary>
        /// Same steps as ExportMaterialLis, applied to screwdb.lis and Export Bolt Catalog.cs:
        /// skipped when the file exists, otherwise the macro is written into each listed modeling
        /// subfolder and run on a joined thread.
        /// </summary>
        private void ExportScrewDbLis(string screwdbPath)
        {
            if (!File.Exists(screwdbPath))
            {
                // Let's really store the macro in one of Tekla's macro paths
                string xsMacroDirsString = string.Empty;
                Tekla.Structures.TeklaStructuresSettings.GetAdvancedOption("XS_MACRO_DIRECTORY", ref xsMacroDirsString);
                string[] xsMacroDirs = xsMacroDirsString.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (String xsMacroDir in xsMacroDirs)
                {
                    string macroPath = Path.Combine(xsMacroDir, @"modeling\Export Bolt Catalog.cs");
                    if (File.Exists(macroPath))
                    {
                        File.Delete(macroPath);
                    }
                    if (Directory.Exists(Path.Combine(xsMacroDir, "modeling")))
                    {
                        using (StreamWriter vStreamWriter = new StreamWriter(macroPath, false))
                        {
                            vStreamWriter.Write(EXPORT_BOLT_CATALOG_MACRO);
                            vStreamWriter.Close();
                        }
                    }
                }
                System.Threading.Thread newthread = new System.Threading.Thread(ExportBoltCatalog);
                newthread.Start();
                newthread.Join();
            }
        }

        public static void
        ExportBoltCatalog()
        {
            Tekla.Structures.Model.Operations.Operation.RunMacro("Export Bolt Catalog.cs");
        }

        private void ReadScrewDbLis(string screwdbPath)
        {
            // A missing screwdb.lis leaves mBoltWasherNutList null, which makes the constructor
            // skip PopulateValueLists and LoadNutMaterialMap.
            if (File.Exists(screwdbPath))
            {
                mBoltWasherNutList = new ScrewDbLis(screwdbPath);
            }
        }

        /// <summary>
        /// Both combo columns get the same entries: an empty first item, then every steel material
        /// in list order. The washer column takes the steel list as well, not a separate one.
        /// </summary>
        private void PopulateValueLists()
        {
            mMaterialColumn.Items.Add(string.Empty);
            mWasherMaterialColumn.Items.Add(string.Empty);
            mMaterialList.SteelMaterials.ForEach(delegate (String material)
            {
                mMaterialColumn.Items.Add(material);
            });
            mMaterialList.SteelMaterials.ForEach(delegate (String material)
            {
                mWasherMaterialColumn.Items.Add(material);
            });
        }

        /// <summary>
        /// Adds one row per entry of BoltTypes, in that order, filling in the saved nut and washer
        /// materials when the map has them. Saved entries for bolt types no longer listed get no
        /// row, so the next save drops them. A combo cell's value has to be among its column's
        /// items, so unknown saved materials are added to the columns before any row is added.
        /// </summary>
        private void LoadNutMaterialMap()
        {
            // The same fixed folder SaveNutMaterialMap writes to; it does not depend on the model
            // folder, so one map is shared by every model.
            string csidaDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"BrivoRix Ltd\BIMReview\");
            string teklaDirectory = Path.Combine(csidaDirectory, @"Tekla\");
            string nutMaterialPath = Path.Combine(teklaDirectory, @"NutMaterial.map");

            if (File.Exists(nutMaterialPath))
            {
                // Keyed by the Nut attribute; Dictionary.Add throws ArgumentException when two
                // pairs share the same Nut value.
                System.Collections.Generic.Dictionary<string, string> nutToMaterialMap = new System.Collections.Generic.Dictionary<string, string>();
                System.Collections.Generic.Dictionary<string, string> nutToWasherMaterialMap = new System.Collections.Generic.Dictionary<string, string>();

                // Expected shape, as SaveNutMaterialMap writes it: a root holding NutMaterialPair
                // elements with Nut, Material and optional WasherMaterial attributes. Nut and
                // Material are read without a null check.
                XElement nutMaterialMap = XElement.Load(nutMaterialPath);
                foreach (XElement nutMaterialPair in nutMaterialMap.Elements("NutMaterialPair"))
                {
                    nutToMaterialMap.Add(nutMaterialPair.Attribute("Nut").Value, nutMaterialPair.Attribute("Material").Value);
                    // A pair without WasherMaterial leaves its bolt type out of
                    // nutToWasherMaterialMap, so the washer cell starts empty.
                    if (nutMaterialPair.Attribute("WasherMaterial") != null)
                    {
                        nutToWasherMaterialMap.Add(nutMaterialPair.Attribute("Nut").Value, nutMaterialPair.Attribute("WasherMaterial").Value);
                    }

                    // This material no longer exists in Tekla, it has been deleted
                    if (!mMaterialList.SteelMaterials.Contains(nutMaterialPair.Attribute("Material").Value))
                    {
                        // Add this material as a choice for the user.
                        mMaterialColumn.Items.Add(nutMaterialPair.Attribute("Material").Value);
                        // The material goes into both columns so they keep the same entries.
                        // Adding it to SteelMaterials next means later pairs naming it add nothing
                        // more. Example: pairs (A, X) and (B, X), with X absent from the catalog,
                        // add X once to each column.
                        mWasherMaterialColumn.Items.Add(nutMaterialPair.Attribute("Material").Value);
                        // Add this material for testing logic in material change events
                        mMaterialList.SteelMaterials.Add(nutMaterialPair.Attribute("Material").Value);
                    }

                    // This material no longer exists in Tekla, it has been deleted
                    if (nutMaterialPair.Attribute("WasherMaterial") != null)
                    {
                        if (!mMaterialList.SteelMaterials.Contains(nutMaterialPair.Attribute("WasherMaterial").Value))
                        {
                            // Add this material as a choice for the user.
                            mMaterialColumn.Items.Add(nutMaterialPair.Attribute("WasherMaterial").Value);
                            mWasherMaterialColumn.Items.Add(nutMaterialPair.Attribute("WasherMaterial").Value);
                            // Add this material for testing logic in material change events
                            mMaterialList.SteelMaterials.Add(nutMaterialPair.Attribute("WasherMaterial").Value);
                        }
                    }
                }

                // Add all Bolt types to the GridView with their mapped materials
                foreach (String boltType in mBoltWasherNutList.BoltTypes)
                {
                    // Nut Material
                    string nutMaterial = null;
                    if (nutToMaterialMap.ContainsKey(boltType))
                    {
                        nutMaterial = nutToMaterialMap[boltType];
                    }

                    // Washer Material
                    string washerMaterial = null;
                    if (nutToWasherMaterialMap.ContainsKey(boltType))
                    {
                        washerMaterial = nutToWasherMaterialMap[boltType];
                    }

                    mNutMaterialGridView.Rows.Add(boltType, nutMaterial, washerMaterial);
                }
            }
            else
            {
                // With no saved map, every bolt type gets a row whose two material cells are both
                // empty.
                foreach (String boltType in mBoltWasherNutList.BoltTypes)
                {
                    mNutMaterialGridView.Rows.Add(boltType, null, null);
                }
            }
        }

        /// <summary>
        /// Rebuilds NutMaterial.map from the grid rows and replaces the previous file, so only the
        /// bolt types currently shown are kept.
        /// </summary>
        private void SaveNutMaterialMap()
        {
            // Without the lists the grid is empty; the saved map is left as it is.
            if (mMaterialList == null || mBoltWasherNutList == null) return;
            string csidaDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"BrivoRix Ltd\BIMReview\");
            string teklaDirectory = Path.Combine(csidaDirectory, @"Tekla\");
            if (!Directory.Exists(teklaDirectory))
            {
                Directory.CreateDirectory(teklaDirectory);
            }
            XElement nutMaterialMap = new XElement("NutMaterialMap");
            foreach (DataGridViewRow row in mNutMaterialGridView.Rows)
            {
                // Definitely empty line
                if (row.Cells[0].Value == null) continue;

                XElement nutMaterialPair = new XElement("NutMaterialPair");
                nutMaterialPair.Add(new XAttribute("Nut", row.Cells[0].Value));
                // A null cell is saved as an empty attribute, so every saved pair carries all
                // three attributes. Example: bolt type A with nut material X and no washer
                // material is saved as Nut=A, Material=X and an empty WasherMaterial.
                nutMaterialPair.Add(new XAttribute("Material", row.Cells[1].Value != null ? row.Cells[1].Value : string.Empty));
                nutMaterialPair.Add(new XAttribute("WasherMaterial", row.Cells[2].Value != null ? row.Cells[2].Value : string.Empty));
                nutMaterialMap.Add(nutMaterialPair);
            }
            nutMaterialMap.Save(Path.Combine(teklaDirectory, @"NutMaterial.map"));
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            SaveNutMaterialMap();
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the form when it was shown with ShowDialog; the map has
            // been written by then.
            SaveNutMaterialMap();
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// For either material column, switches the combo editor to DropDown style so text can be
        /// typed as well as picked, and attaches the validating handler.
        /// </summary>
        private void NutMaterialGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            DataGridViewRow row = this.mNutMaterialGridView.CurrentRow;
            DataGridViewCell cell = this.mNutMaterialGridView.CurrentCell;
            if (e.Control is DataGridViewComboBoxEditingControl)
            {
                // Columns are matched by the Name values set in the designer.
                if (cell == row.Cells["mMaterialColumn"] || cell == row.Cells["mWasherMaterialColumn"])
                {
                    DataGridViewComboBoxEditingControl comboBox = e.Control as DataGridViewComboBoxEditingControl;
                    comboBox.DropDownStyle = ComboBoxStyle.DropDown;
                    // Removing before adding keeps exactly one subscription when the same editing
                    // control is shown again.
                    comboBox.Validating -= NutMaterialGridView_Validating;
                    comboBox.Validating += NutMaterialGridView_Validating;
                }
            }
        }

        /// <summary>
        /// Also subscribed to the grid's own Validating event; there the sender is the grid, the
        /// cast yields null and nothing happens. For the combo editor, typed text not among its
        /// items is added to the editor, to the current cell's items and as the cell value, then to
        /// the other material column. Example: typing Y in a nut cell adds Y to that cell and to
        /// the washer column's items.
        /// </summary>
        private void NutMaterialGridView_Validating(Object sender, System.ComponentModel.CancelEventArgs e)
        {
            DataGridViewComboBoxEditingControl comboBox = sender as DataGridViewComboBoxEditingControl;
            if (comboBox != null)
            {
                DataGridView dataGridView = comboBox.EditingControlDataGridView;
                Object value = comboBox.Text;
                if (comboBox.Items.IndexOf(value) == -1)
                {
                    DataGridViewComboBoxCell comboBoxCell = (DataGridViewComboBoxCell)dataGridView.CurrentCell;
                    comboBox.Items.Add(value);
                    comboBoxCell.Items.Add(value);
                    dataGridView.CurrentCell.Value = value;
                    if (comboBoxCell.OwningColumn == mMaterialColumn)
                    {
                        mWasherMaterialColumn.Items.Add(value);
                    }
                    else if (comboBoxCell.OwningColumn == mWasherMaterialColumn)
                    {
                        mMaterialColumn.Items.Add(value);
                    }
                }
            }
        }
    }
}
