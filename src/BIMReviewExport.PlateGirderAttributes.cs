/*
 * Builds one combined plate-girder entity from a Tekla assembly, its main part and the plate
 * entities already made for it. The method first reads report properties for the assembly and the
 * main part into hashtables, then user properties. It copies identity, position and naming data,
 * and adds the entity to the shared PositionEntityMap under its position. It then walks the plates
 * to collect flange and web sizes and to sum area, volume and weights, and builds a profile string
 * from those sizes. Phase, lot and drawing data come last; each optional value is written only
 * when its retrieval succeeded and its key is present.
 */
using AC.Applications.StruWalker.Controls;
using AC.Shared.Geometry;
using AC.Shared.StruCad;
using AC.Shared.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Drawing;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;

using TSM = Tekla.Structures.Model;
using Vector = AC.Shared.Geometry.Vector3;

namespace BIMReview
{
    internal sealed partial class BIMReviewExport
    {
        /// <summary>
        /// Fills completeGirderEntity in place and returns nothing. girderItems supplies the
        /// dimensions and totals, and teklaAssembly supplies everything else. Besides the entity,
        /// the only state it changes is PositionEntityMap.
        /// </summary>
        private void ApplyPlateGirderAttributes(TSM.Assembly teklaAssembly, Entity completeGirderEntity,
            List<Entity> girderItems, TSM.Model teklaModel)
        {
            // These tables are filled by ref. Each retrieval's bool is checked together with
            // ContainsKey before any value is read, so a failed call or a missing key leaves that
            // attribute unset instead of writing a default.
            Hashtable assemblyStringReportResults = new Hashtable();
            Hashtable assemblyDoubleReportResults = new Hashtable();
            Hashtable assemblyIntegerReportResults = new Hashtable();

            bool assemblyStringReportsRetrieved = teklaAssembly.GetStringReportProperties(
                TeklaAttributes.AssemblyStringReportProperties,
                ref assemblyStringReportResults);
            bool assemblyDoubleReportsRetrieved = teklaAssembly.GetDoubleReportProperties(
                TeklaAttributes.AssemblyDoubleReportProperties,
                ref assemblyDoubleReportResults);
            bool assemblyIntegerReportsRetrieved = teklaAssembly.GetIntegerReportProperties(
                TeklaAttributes.AssemblyIntegerReportProperties,
                ref assemblyIntegerReportResults);

            Hashtable mainPartStringReportResults = new Hashtable();
            Hashtable mainPartDoubleReportResults = new Hashtable();
            Hashtable mainPartIntegerReportResults = new Hashtable();

            // GetMainPart is cast to TSM.Part because the class, finish, material, identifier and
            // part report properties below are read from a Part.
            TSM.Part mainPart = (TSM.Part) teklaAssembly.GetMainPart();

            bool mainPartStringReportsRetrieved = mainPart.GetStringReportProperties(
                TeklaAttributes.PartStringReportProperties,
                ref mainPartStringReportResults);
            bool mainPartDoubleReportsRetrieved = mainPart.GetDoubleReportProperties(
                TeklaAttributes.PartDoubleReportProperties,
                ref mainPartDoubleReportResults);
            bool mainPartIntegerReportsRetrieved = mainPart.GetIntegerReportProperties(
                TeklaAttributes.PartIntegerReportProperties,
                ref mainPartIntegerReportResults);

            // Main part attributes

            completeGirderEntity.SetAttribute(ClassAttributeKey, mainPart.Class);
            // Finish comes from the main part, while the assembly's W_FINISH user property is
            // stored separately under "Paint Code" below.
            completeGirderEntity.SetAttribute(FinishAttributeKey, mainPart.Finish);
            completeGirderEntity.SetAttribute(MaterialAttributeKey, mainPart.Material.MaterialString);

            // Get cambering from plate girder user property
            var assemblyIntegerUserProperties = new Hashtable();
            // User properties are a different source from report properties and have their own
            // success flags.
            bool userIntegerPropertiesRetrieved =
                teklaAssembly.GetIntegerUserProperties(ref assemblyIntegerUserProperties);
            var assemblyStringUserProperties = new Hashtable();
            bool stringUserPropertiesRetrieved =
                teklaAssembly.GetStringUserProperties(ref assemblyStringUserProperties);

            if (stringUserPropertiesRetrieved && assemblyStringUserProperties.ContainsKey("W_FINISH"))
            {
                completeGirderEntity.SetAttribute(
                    "Paint Code",
                    assemblyStringUserProperties["W_FINISH"]);
            }

            // This phase name is only a fallback. If GetPhase succeeds further down, the same
            // attribute is overwritten with the Tekla phase name.
            if (stringUserPropertiesRetrieved && assemblyStringUserProperties.ContainsKey("USER_PHASE"))
            {
                // The attribute is set by indexing Attributes with the definition looked up by
                // name, not through SetAttribute.
                completeGirderEntity.Attributes[
                        completeGirderEntity.ParentModel.GetAttributeDefinitionByName(PhaseNameAttributeKey)] =
                    assemblyStringUserProperties["USER_PHASE"];
            }

            // Cambering is read as an integer user property and stored as a double.
            if (userIntegerPropertiesRetrieved && assemblyIntegerUserProperties.ContainsKey("cambering"))
            {
                completeGirderEntity.SetAttribute(CamberingAttributeKey,
                    Convert.ToDouble(assemblyIntegerUserProperties["cambering"]));
            }

            // Identifier
            completeGirderEntity.SetAttribute(UniqueIdentifierAttributeKey, mainPart.Identifier.GUID.ToString());
            // The main part's identity stands for the whole girder: its GUID becomes both the
            // unique identifier attribute and the instance ID.
            completeGirderEntity.SetAttribute(IdentifierAttributeKey, mainPart.Identifier.ID);
            completeGirderEntity.SetInstanceID(mainPart.Identifier.GUID.ToString());

            // Assembly position
            if (assemblyStringReportsRetrieved &&
                assemblyStringReportResults.ContainsKey(TeklaAttributes.AssemblyPositionReportKey))
            {
                // The same position string, after RemoveOutOfDateMarkSuffix, is written as
                // assembly number, part number and mark.
                completeGirderEntity.SetAttribute(AssemblyNumberAttributeKey,
                    RemoveOutOfDateMarkSuffix(
                        assemblyStringReportResults[TeklaAttributes.AssemblyPositionReportKey].ToString()));
                completeGirderEntity.SetAttribute(PartNumberAttributeKey,
                    RemoveOutOfDateMarkSuffix(
                        assemblyStringReportResults[TeklaAttributes.AssemblyPositionReportKey].ToString()));
                completeGirderEntity.SetAttribute(MarkAttributeKey,
                    RemoveOutOfDateMarkSuffix(
                        assemblyStringReportResults[TeklaAttributes.AssemblyPositionReportKey].ToString()));

                // PositionEntityMap groups entities by their cleaned position. The first girder
                // with a position creates its list, and later ones are appended. For example, two
                // girders at the same position end up in one list of two entities.
                if (PositionEntityMap.ContainsKey(RemoveOutOfDateMarkSuffix(
                    assemblyStringReportResults[TeklaAttributes.AssemblyPositionReportKey].ToString())))
                {
                    PositionEntityMap[RemoveOutOfDateMarkSuffix(
                        assemblyStringReportResults[TeklaAttributes.AssemblyPositionReportKey].ToString())].Add(
                        completeGirderEntity);
                }
                else
                {
                    PositionEntityMap.Add(
                        RemoveOutOfDateMarkSuffix(
                            assemblyStringReportResults[TeklaAttributes.AssemblyPositionReportKey].ToString()),
                        new List<Entity> {completeGirderEntity});
                }
            }

            // prelimMark is written only when GetUserProperty reports success, so a null value is
            // never stored.
            string prelimMark = null;
            if (teklaAssembly.GetUserProperty(TeklaAttributes.PrelimMarkUserPropertyKey, ref prelimMark))
            {
                completeGirderEntity.SetAttribute(PreliminaryMarkAttributeKey, prelimMark);
            }

            completeGirderEntity.SetAttribute(NameAttributeKey, teklaAssembly.Name);

            // Every dimension and total starts at zero. Any value not found stays 0 in the profile
            // string and in the stored totals.
            double height = 0;
            double topFlangeHeight = 0;
            double topFlangeWidth = 0;
            double webHeight = 0;
            double bottomFlangeHeight = 0;
            double bottomFlangeWidth = 0;
            double combinedGirderArea = 0;
            double combinedGirderVolume = 0;
            double combinedGirderWeight = 0;
            double combinedGirderNetWeight = 0;
            double combinedGirderGrossWeight = 0;

            // Gather component/plate information
            foreach (var componentPlate in girderItems)
            {
                // A plate without a name attribute is skipped entirely, so it also adds nothing to
                // the area, volume or weight totals.
                string componentPlateName = string.Empty;
                if (!componentPlate.GetAttribute(NameAttributeKey, out componentPlateName))
                {
                    // Do not process component/plate without a designation
                    continue;
                }

                Length nominalWidth = new Length();
                Length nominalDepth = new Length();

                // The match is on the exact, case-sensitive names TOP, WEB and BOTTOM. Other names
                // still contribute to the totals below. If several plates share a name, the last
                // one read sets the dimensions.
                switch (componentPlateName)
                {
                    // Top flange
                    case "TOP":
                        if (componentPlate.GetAttribute(WidthAttributeKey, out nominalWidth))
                        {
                            topFlangeWidth = (double) nominalWidth;
                        }

                        if (componentPlate.GetAttribute(HeightAttributeKey, out nominalDepth))
                        {
                            topFlangeHeight = (double) nominalDepth;
                        }

                        break;
                    // Web
                    case "WEB":
                        // For the web plate, its width attribute is taken as the web height used
                        // in the profile.
                        if (componentPlate.GetAttribute(WidthAttributeKey, out nominalWidth))
                        {
                            webHeight = (double) nominalWidth;
                        }

                        break;
                    // Bottom Flange
                    case "BOTTOM":
                        if (componentPlate.GetAttribute(WidthAttributeKey, out nominalWidth))
                        {
                            bottomFlangeWidth = (double) nominalWidth;
                        }

                        if (componentPlate.GetAttribute(HeightAttributeKey, out nominalDepth))
                        {
                            bottomFlangeHeight = (double) nominalDepth;
                        }

                        break;
                }

                // Each total is added independently, so a plate missing one attribute still counts
                // toward the others.
                Area plateArea = (Area) 0.0;
                if (componentPlate.GetAttribute(AreaAttributeKey, out plateArea))
                {
                    combinedGirderArea += (double) plateArea;
                }

                Volume plateVolume = (Volume) 0.0;
                if (componentPlate.GetAttribute(VolumeAttributeKey, out plateVolume))
                {
                    combinedGirderVolume += (double) plateVolume;
                }

                Mass plateWeight = (Mass) 0.0;
                if (componentPlate.GetAttribute(WeightAttributeKey, out plateWeight))
                {
                    combinedGirderWeight += (double) plateWeight;
                }

                Mass plateNetWeight = (Mass) 0.0;
                if (componentPlate.GetAttribute(NetWeightAttributeKey, out plateNetWeight))
                {
                    combinedGirderNetWeight += (double) plateNetWeight;
                }

                Mass plateGrossWeight = (Mass) 0.0;
                if (componentPlate.GetAttribute(GrossWeightAttributeKey, out plateGrossWeight))
                {
                    combinedGirderGrossWeight += (double) plateGrossWeight;
                }
            }

            // Part attributes
            if (mainPartDoubleReportsRetrieved &&
                mainPartDoubleReportResults.ContainsKey(TeklaAttributes.LengthReportKey))
            {
                // Report values come out of the Hashtable as boxed doubles; they are unboxed and
                // then cast to Length.
                completeGirderEntity.SetAttribute(LengthAttributeKey,
                    (Length) (double) mainPartDoubleReportResults[TeklaAttributes.LengthReportKey]);
            }

            if (mainPartDoubleReportsRetrieved &&
                mainPartDoubleReportResults.ContainsKey(TeklaAttributes.GrossLengthReportKey))
            {
                completeGirderEntity.SetAttribute(GrossLengthAttributeKey,
                    (Length) (double) mainPartDoubleReportResults[TeklaAttributes.GrossLengthReportKey]);
            }

            if (mainPartDoubleReportsRetrieved &&
                mainPartDoubleReportResults.ContainsKey(TeklaAttributes.WidthReportKey))
            {
                completeGirderEntity.SetAttribute(WidthAttributeKey,
                    (Length) (double) mainPartDoubleReportResults[TeklaAttributes.WidthReportKey]);
            }

            if (mainPartDoubleReportsRetrieved &&
                mainPartDoubleReportResults.ContainsKey(TeklaAttributes.HeightReportKey))
            {
                // height is assigned only here. Without the height report value, the first number
                // of the profile is 0.
                height = (double) mainPartDoubleReportResults[TeklaAttributes.HeightReportKey];
                completeGirderEntity.SetAttribute(HeightAttributeKey, (Length) height);
            }

            // Each size is rounded half away from zero before the int cast, so 24.5 becomes 25
            // rather than the 24 that default banker's rounding would give. With height 1250.4,
            // top flange 25 and 400, bottom flange 30 and 450, and web 1195.5, the profile is
            // PG1250-25-400-30-450-1196.
            object[] methodParams =
            {
                (int) Math.Round(height /*main plate height*/, MidpointRounding.AwayFromZero),
                (int) Math.Round(topFlangeHeight, MidpointRounding.AwayFromZero),
                (int) Math.Round(topFlangeWidth, MidpointRounding.AwayFromZero),
                (int) Math.Round(bottomFlangeHeight, MidpointRounding.AwayFromZero),
                (int) Math.Round(bottomFlangeWidth, MidpointRounding.AwayFromZero),
                (int) Math.Round(webHeight, MidpointRounding.AwayFromZero)
            };
            // The object array is passed as the format arguments, filling placeholders 0 to 5 in
            // the order above: height, then top flange height and width, then bottom flange height
            // and width, then web height.
            var profile = string.Format("PG{0}-{1}-{2}-{3}-{4}-{5}", methodParams);

            completeGirderEntity.SetAttribute(ProfileAttributeKey, profile);

            // The totals are written unconditionally, so a girder whose plates give no values gets
            // zero area, volume and weights.
            completeGirderEntity.SetAttribute(AreaAttributeKey, (Area) combinedGirderArea);
            completeGirderEntity.SetAttribute(VolumeAttributeKey, (Volume) combinedGirderVolume);
            completeGirderEntity.SetAttribute(WeightAttributeKey, (Mass) combinedGirderWeight);
            completeGirderEntity.SetAttribute(NetWeightAttributeKey, (Mass) combinedGirderNetWeight);
            completeGirderEntity.SetAttribute(GrossWeightAttributeKey, (Mass) combinedGirderGrossWeight);

            // The centre of gravity is stored only when all three coordinates are present, never
            // as a partial vector.
            if (mainPartDoubleReportsRetrieved &&
                mainPartDoubleReportResults.ContainsKey(TeklaAttributes.CogXReportKey) &&
                mainPartDoubleReportResults.ContainsKey(TeklaAttributes.CogYReportKey) &&
                mainPartDoubleReportResults.ContainsKey(TeklaAttributes.CogZReportKey))
            {
                double x = (double) mainPartDoubleReportResults[TeklaAttributes.CogXReportKey];
                double y = (double) mainPartDoubleReportResults[TeklaAttributes.CogYReportKey];
                double z = (double) mainPartDoubleReportResults[TeklaAttributes.CogZReportKey];
                completeGirderEntity.SetAttribute(CentreOfGravityAttributeKey, new Vector(x, y, z));
            }

            var phase = new TSM.Phase();
            // On success this replaces any phase name set from USER_PHASE, and it also sets the
            // phase number.
            if (teklaAssembly.GetPhase(out phase))
            {
                completeGirderEntity.Attributes[
                        completeGirderEntity.ParentModel.GetAttributeDefinitionByName(PhaseNumberAttributeKey)] =
                    phase.PhaseNumber;
                completeGirderEntity.Attributes[
                        completeGirderEntity.ParentModel.GetAttributeDefinitionByName(PhaseNameAttributeKey)] =
                    phase.PhaseName;
            }

            // Lot
            if (assemblyIntegerReportsRetrieved && assemblyIntegerReportResults.ContainsKey(
                TeklaAttributes.LotNumberReportKey))
            {
                // The lot number is stored exactly as it comes out of the integer report table.
                completeGirderEntity.Attributes[
                        completeGirderEntity.ParentModel.GetAttributeDefinitionByName(LotNumberAttributeKey)] =
                    assemblyIntegerReportResults[TeklaAttributes.LotNumberReportKey];
            }

            if (assemblyStringReportsRetrieved && assemblyStringReportResults.ContainsKey(
                TeklaAttributes.LotNameReportKey))
            {
                completeGirderEntity.Attributes[
                        completeGirderEntity.ParentModel.GetAttributeDefinitionByName(LotNameAttributeKey)] =
                    assemblyStringReportResults[TeklaAttributes.LotNameReportKey];
            }

            // Drawing

            if (assemblyIntegerReportsRetrieved && assemblyIntegerReportResults.ContainsKey(
                TeklaAttributes.DrawingRevisionNumberReportKey))
            {
                // The revision number and revision string are separate report values, each checked
                // on its own flag and key.
                completeGirderEntity.SetAttribute(DrawingRevisionNumberAttributeKey,
                    assemblyIntegerReportResults[TeklaAttributes.DrawingRevisionNumberReportKey]);
            }

            if (assemblyStringReportsRetrieved && assemblyStringReportResults.ContainsKey(
                TeklaAttributes.DrawingRevisionReportKey))
            {
                completeGirderEntity.SetAttribute(DrawingRevisionAttributeKey,
                    assemblyStringReportResults[TeklaAttributes.DrawingRevisionReportKey]);
            }

            if (assemblyIntegerReportsRetrieved &&
                assemblyIntegerReportResults.ContainsKey(TeklaAttributes.DrawingRevisionDateReportKey))
            {
                // Drawing dates are integer seconds added to UserAttributeLogic.UnixEpochTime; a
                // value of 3600 gives one hour after that base. The (int) unboxing requires the
                // Hashtable value to be a boxed int.
                completeGirderEntity.SetAttribute(DrawingRevisionDateAttributeKey,
                    UserAttributeLogic.UnixEpochTime.AddSeconds(
                        (int) assemblyIntegerReportResults[TeklaAttributes.DrawingRevisionDateReportKey]));
            }

            if (assemblyIntegerReportsRetrieved &&
                assemblyIntegerReportResults.ContainsKey(TeklaAttributes.DrawingCreateDateReportKey))
            {
                // The creation date is converted the same way as the revision date above.
                completeGirderEntity.SetAttribute(DrawingDateCreatedAttributeKey,
                    UserAttributeLogic.UnixEpochTime.AddSeconds(
                        (int) assemblyIntegerReportResults[TeklaAttributes.DrawingCreateDateReportKey]));
            }

            if (assemblyIntegerReportsRetrieved &&
                assemblyIntegerReportResults.ContainsKey(TeklaAttributes.DrawingModifyDateReportKey))
            {
                // The modification date is converted the same way, from its own report key.
                completeGirderEntity.SetAttribute(DrawingDateModifiedAttributeKey,
                    UserAttributeLogic.UnixEpochTime.AddSeconds(
                        (int) assemblyIntegerReportResults[TeklaAttributes.DrawingModifyDateReportKey]));
            }

            if (assemblyIntegerReportsRetrieved &&
                assemblyIntegerReportResults.ContainsKey(TeklaAttributes.DrawingIssueDateReportKey))
            {
                // The issue date is the last drawing value. Like the others, it is skipped when
                // the integer reports failed or the key is absent.
                completeGirderEntity.SetAttribute(DrawingDateIssuedAttributeKey,
                    UserAttributeLogic.UnixEpochTime.AddSeconds(
                        (int) assemblyIntegerReportResults[TeklaAttributes.DrawingIssueDateReportKey]));
            }
        }
    }
}
