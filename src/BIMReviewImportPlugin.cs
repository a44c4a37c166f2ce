namespace BIMReview
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using AC.Applications.StruWalker.Controls;
    using Tekla.Structures.Model;
    using Tekla.Structures.Plugins;
    using Assembly = Tekla.Structures.Model.Assembly;

    /// <summary>
    /// Values entered in the import dialog, bound by the name in their StructuresField attribute.
    /// </summary>
    public class ImportStructuresData
    {
        /// <summary>
        /// The review file (.bswx) to read back.
        /// </summary>
        [StructuresField("input_file_path")]
        public string input_file_path;
    }

    /// <summary>
    /// Reads the user attributes of a review file back into the open model: every entity and assembly
    /// whose GUID names a part or assembly of the model gets the values of the "EUA" definitions.
    /// </summary>
    [Plugin("BIMREVIEW Import")]
    [PluginUserInterface("BIMReview.ImportPluginForm")]
    [InputObjectDependency(PluginBase.InputObjectDependency.NOT_DEPENDENT)]
    public class BIMReviewImportPlugin : PluginBase
    {
        private readonly ImportStructuresData mInputData;

        /// <summary>
        /// The framework constructs the plug-in with the dialog's current values.
        /// </summary>
        public BIMReviewImportPlugin(ImportStructuresData data)
        {
            mInputData = data;
        }

        /// <summary>
        /// The plug-in takes no picked objects.
        /// </summary>
        public override List<InputDefinition> DefineInput()
        {
            return new List<InputDefinition>();
        }

        /// <summary>
        /// Loads the file and writes its values into the model with the export's user attribute
        /// definitions; exceptions (e.g. a missing file) are shown in a message box, as the export does.
        /// </summary>
        public override bool Run(List<InputDefinition> Input)
        {
            try
            {
                var teklaModel = new Model();
                var userAttributeLogic = new UserAttributeLogic();
                userAttributeLogic.LoadExportAttributesFromFile(teklaModel.GetInfo().ModelPath);

                StruWalkerDocument document = StruWalkerDocument.LoadFromFile(mInputData.input_file_path);
                foreach (StruWalkerModel struwalkerModel in document.Models)
                {
                    foreach (var entity in struwalkerModel.Entities)
                    {
                        var teklaPart = SelectByGuid(teklaModel, entity.InstanceID) as Part;
                        if (teklaPart != null)
                            userAttributeLogic.ExtractUserAttributes(teklaPart, entity, struwalkerModel);
                    }
                    foreach (var assembly in struwalkerModel.Assemblies)
                    {
                        var teklaAssembly = SelectByGuid(teklaModel, assembly.InstanceID) as Assembly;
                        if (teklaAssembly != null)
                            userAttributeLogic.ExtractUserAttributes(teklaAssembly, assembly, struwalkerModel);
                    }
                }
                teklaModel.CommitChanges();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            return true;
        }

        /// <summary>
        /// The model object with that GUID, or null (washers and nuts are written without one).
        /// </summary>
        private static ModelObject SelectByGuid(Model teklaModel, string guid)
        {
            return string.IsNullOrEmpty(guid) ? null : teklaModel.SelectModelObject(teklaModel.GetIdentifierByGUID(guid));
        }
    }
}
