namespace BIMReview
{
    using AC.Applications.StruWalker.Controls;
    using AC.Applications.StruWalker.Controls.Welding;
    using AC.Shared.Geometry;
    using StruWalker = AC.Applications.StruWalker.Controls;
    using System.Collections.Generic;
    using System;
    using System.Windows.Forms;
    using TeklaModel = global::Tekla.Structures.Model.Model;
    using TeklaBaseWeld = global::Tekla.Structures.Model.BaseWeld;
    using TeklaWeldType = global::Tekla.Structures.Model.BaseWeld.WeldTypeEnum;
    using TeklaWeldGeometry = global::Tekla.Structures.Model.Welding.WeldGeometry;
    using TeklaWeldSeamPosition = global::Tekla.Structures.Model.Welding.WeldSeamPositionEnum;
    using TeklaPoint = global::Tekla.Structures.Geometry3d.Point;
    using Length = AC.Shared.Utility.Length;
    using System.Linq;
#if V2017
    using Tekla.Structures.Dialog;
    using AC.Shared.StruCad.TeklaStructures2017;
#else
    using Tekla.Structures.Model.UI;
    using Tekla.Structures.Solid;
#endif
    using AC.Shared.Utility;
    using System.Diagnostics;
#if V2017
    using Tekla.Structures.Drawing;
#endif


    #region BIMReviewExport

    internal sealed partial class BIMReviewExport
    {
        #region Process Weld

        private AC.Applications.StruWalker.Controls.Entity ProcessWeld(TeklaBaseWeld teklaWeld, StruWalkerModel struwalkerModel, TeklaModel teklaModel)
        {
            if (mExcludeWelds)
            {
                return null;
            }

            var struwalkerParentPart = ProcessPart(teklaWeld.MainObject as Tekla.Structures.Model.Part, struwalkerModel, teklaModel, true);
            var struwalkerOtherPart = ProcessPart(teklaWeld.SecondaryObject as Tekla.Structures.Model.Part, struwalkerModel, teklaModel, true);

            if ((struwalkerParentPart == null) || (struwalkerOtherPart == null))
                return null;

            var struwalkerWeldingSystem = ConvertCoordinateSystem(teklaWeld.GetCoordinateSystem());

            var weldReportProperties = new System.Collections.Hashtable();

            double lengthMajor = 0.0;
            double lengthMinor = 0.0;
           
            teklaWeld.GetDoubleReportProperties(TeklaAttributes.WeldDoubleReportProperties, ref weldReportProperties);

            if (weldReportProperties.ContainsKey(TeklaAttributes.WeldLength1))
                lengthMajor = (double)weldReportProperties[TeklaAttributes.WeldLength1];

            if (weldReportProperties.ContainsKey(TeklaAttributes.WeldLength2))
                lengthMinor = (double)weldReportProperties[TeklaAttributes.WeldLength2];


            var weldAttributes = "";

            teklaWeld.GetStringReportProperties(TeklaAttributes.WeldStringReportProperties, ref weldReportProperties);

           
            if (weldReportProperties.ContainsKey(TeklaAttributes.WeldErrorList))
            {
                weldAttributes = (string)weldReportProperties[TeklaAttributes.WeldErrorList];
            }

            Vector3[] subWeldPolygon = null;

            var topSubWelds = new System.Collections.Generic.List<Vector3[]>();
            var bottomSubWelds = new System.Collections.Generic.List<Vector3[]>();

            if (teklaWeld is Tekla.Structures.Model.PolygonWeld)
            {
                var polygonWeld = teklaWeld as Tekla.Structures.Model.PolygonWeld;

                subWeldPolygon = new Vector3[polygonWeld.Polygon.Points.Count];

                for (int i = 0; i < polygonWeld.Polygon.Points.Count; i++)
                {
                    subWeldPolygon[i] = ConvertPosition(polygonWeld.Polygon.Points[i] as TeklaPoint);

                    if (i > 0)
                        lengthMajor += (subWeldPolygon[i] - subWeldPolygon[i - 1]).Length();
                }

                lengthMinor = lengthMajor;
            }
            else if (teklaWeld is Tekla.Structures.Model.LogicalWeld)
            {
            }
            else if (teklaWeld is Tekla.Structures.Model.Weld)
            {
                var teklaWeldGeometries = teklaWeld.GetWeldGeometries();
                foreach (TeklaWeldGeometry weldGeometry in teklaWeldGeometries)
                {
                    foreach (Tekla.Structures.Model.Polygon teklaSubWeldPolygon in weldGeometry.Polygons)
                    {
                        var polygon = new Vector3[teklaSubWeldPolygon.Points.Count];

                        for(int i = 0; i < teklaSubWeldPolygon.Points.Count; ++i)
                        {
                            var pos = ConvertPosition(teklaSubWeldPolygon.Points[i] as TeklaPoint);
                            polygon[i] = struwalkerWeldingSystem.PositionLocalToGlobal(pos);
                        }

                        if (struwalkerModel.WeldStandard == StruWalker.Welding.Weld.WeldStandard.ISO_2553)
                        {
                            if (weldGeometry.Position == TeklaWeldSeamPosition.UpSeam
                                && teklaWeld.TypeAbove != TeklaWeldType.WELD_TYPE_NONE)
                                topSubWelds.Add(polygon);
                            else if (weldGeometry.Position == TeklaWeldSeamPosition.DownSeam
                                   && teklaWeld.TypeBelow != TeklaWeldType.WELD_TYPE_NONE)
                                bottomSubWelds.Add(polygon);
                        }
                        else
                        {
                            if (weldGeometry.Position == TeklaWeldSeamPosition.UpSeam
                                && teklaWeld.TypeBelow != TeklaWeldType.WELD_TYPE_NONE)
                                topSubWelds.Add(polygon);
                            else if (weldGeometry.Position == TeklaWeldSeamPosition.DownSeam
                                   && teklaWeld.TypeAbove != TeklaWeldType.WELD_TYPE_NONE)
                                bottomSubWelds.Add(polygon);
                        }
                    }
                }
            }
            

            var struwalkerWeldingData = new StruWalker.Welding.WeldInputData();
            struwalkerWeldingData.Around = teklaWeld.AroundWeld;
            struwalkerWeldingData.Sides = StruWalker.Welding.WeldInputData.SidesEnum.Both;

            struwalkerWeldingData.ReferenceText = teklaWeld.ReferenceText;
            struwalkerWeldingData.Standard = teklaWeld.Standard;
            struwalkerWeldingData.ElectrodeClassification = ConvertWeldElectrodeClassification(teklaWeld.ElectrodeClassification);
            struwalkerWeldingData.ElectrodeCoefficient = teklaWeld.ElectrodeCoefficient;
            struwalkerWeldingData.ElectrodeStrength = teklaWeld.ElectrodeStrength;
            struwalkerWeldingData.NDTInspection = ConvertWeldNDTInspection(teklaWeld.NDTInspection);
            struwalkerWeldingData.ShopWeld = teklaWeld.ShopWeld;

            struwalkerWeldingData.Above.WeldType = ConvertWeldType(teklaWeld.TypeAbove);
            struwalkerWeldingData.Above.Size = (Length)teklaWeld.SizeAbove;
            struwalkerWeldingData.Above.GrooveAngle = teklaWeld.AngleAbove;
            struwalkerWeldingData.Above.Contour = ConvertWeldContour(teklaWeld.ContourAbove);
            struwalkerWeldingData.Above.EffectiveThroat = (Length)teklaWeld.EffectiveThroatAbove;

            if (struwalkerWeldingData.Above.WeldType == StruWalker.Welding.Weld.WeldTypeEnum.FilletWeld)
            {
                if(struwalkerModel.WeldStandard == StruWalker.Welding.Weld.WeldStandard.AISC_14)
                {
                    struwalkerWeldingData.Above.SizeDefinition = StruWalker.Welding.Weld.WeldSizeDefinitionEnum.Leg;

                    if (teklaWeld.PrefixAboveLine == "a" || teklaWeld.PrefixAboveLine == "s")
                    {
                        struwalkerWeldingData.Above.SizeDefinition = StruWalker.Welding.Weld.WeldSizeDefinitionEnum.Throat;
                    }
                }
                else if(struwalkerModel.WeldStandard == StruWalker.Welding.Weld.WeldStandard.ISO_2553)
                {
                    struwalkerWeldingData.Above.SizeDefinition = StruWalker.Welding.Weld.WeldSizeDefinitionEnum.Throat;

                    if (teklaWeld.PrefixAboveLine == "z")
                    {
                        struwalkerWeldingData.Above.SizeDefinition = StruWalker.Welding.Weld.WeldSizeDefinitionEnum.Leg;
                    }
                }
            }

            struwalkerWeldingData.Below.WeldType = ConvertWeldType(teklaWeld.TypeBelow);
            struwalkerWeldingData.Below.Size = (Length)teklaWeld.SizeBelow;
            struwalkerWeldingData.Below.GrooveAngle = teklaWeld.AngleBelow;
            struwalkerWeldingData.Below.Contour = ConvertWeldContour(teklaWeld.ContourBelow);
            struwalkerWeldingData.Below.EffectiveThroat = (Length)teklaWeld.EffectiveThroatBelow;

            if (struwalkerWeldingData.Below.WeldType == StruWalker.Welding.Weld.WeldTypeEnum.FilletWeld)
            {
                if (struwalkerModel.WeldStandard == StruWalker.Welding.Weld.WeldStandard.AISC_14)
                {
                    struwalkerWeldingData.Below.SizeDefinition = StruWalker.Welding.Weld.WeldSizeDefinitionEnum.Leg;

                    if (teklaWeld.PrefixBelowLine == "a" || teklaWeld.PrefixBelowLine == "s")
                    {
                        struwalkerWeldingData.Below.SizeDefinition = StruWalker.Welding.Weld.WeldSizeDefinitionEnum.Throat;
                    }
                }
                else if (struwalkerModel.WeldStandard == StruWalker.Welding.Weld.WeldStandard.ISO_2553)
                {
                    struwalkerWeldingData.Below.SizeDefinition = StruWalker.Welding.Weld.WeldSizeDefinitionEnum.Throat;

                    if (teklaWeld.PrefixBelowLine == "z")
                    {
                        struwalkerWeldingData.Below.SizeDefinition = StruWalker.Welding.Weld.WeldSizeDefinitionEnum.Leg;
                    }
                }
            }

            if (teklaWeld.FinishAbove != 0)
            {
                struwalkerWeldingData.Finish = ConvertWeldFinish(teklaWeld.FinishAbove);
            }
            else if (teklaWeld.FinishBelow != 0)
            {
                struwalkerWeldingData.Finish = ConvertWeldFinish(teklaWeld.FinishBelow);
            }

            struwalkerWeldingData.RootFace = (Length)Math.Max(teklaWeld.RootFaceAbove, teklaWeld.RootFaceBelow);
            struwalkerWeldingData.RootOpening = (Length)Math.Max(teklaWeld.RootOpeningAbove, teklaWeld.RootOpeningBelow);

            struwalkerWeldingData.Above.WeldProcess = ConvertWeldProcess(teklaWeld.ProcessType);

            struwalkerWeldingData.Below.WeldProcess = struwalkerWeldingData.Above.WeldProcess;


            if (teklaWeld.IntermittentType != TeklaBaseWeld.WeldIntermittentTypeEnum.CONTINUOUS)
            {
                struwalkerWeldingData.Above.Stitch = teklaWeld.PitchAbove > 0.0 && teklaWeld.LengthAbove > 0.0;
                if (struwalkerWeldingData.Above.Stitch)
                {
                    struwalkerWeldingData.Above.StitchLength = (Length)teklaWeld.LengthAbove;
                    struwalkerWeldingData.Above.StitchPitch = (Length)teklaWeld.PitchAbove;
                }

                struwalkerWeldingData.Below.Stitch = teklaWeld.PitchBelow > 0.0 && teklaWeld.LengthBelow > 0.0;
                if (struwalkerWeldingData.Below.Stitch)
                {
                    struwalkerWeldingData.Below.StitchLength = (Length)teklaWeld.LengthBelow;
                    struwalkerWeldingData.Below.StitchPitch = (Length)teklaWeld.PitchBelow;
                }

                if (teklaWeld.IntermittentType == TeklaBaseWeld.WeldIntermittentTypeEnum.STAGGERED_INTERMITTENT)
                {
                    if (struwalkerModel.WeldStandard == StruWalker.Welding.Weld.WeldStandard.AISC_14
                        && struwalkerWeldingData.Above.Stitch)
                    {
                        if (2.0 * (double)struwalkerWeldingData.Above.StitchLength > (double)struwalkerWeldingData.Above.StitchPitch)
                            struwalkerWeldingData.Above.StitchOffset = (Length)(-0.5 * (double)struwalkerWeldingData.Above.StitchPitch);
                        else
                            struwalkerWeldingData.Above.StitchOffset = (Length)(0.5 * (double)struwalkerWeldingData.Above.StitchPitch);
                    }
                    else if (struwalkerModel.WeldStandard == StruWalker.Welding.Weld.WeldStandard.ISO_2553
                        && struwalkerWeldingData.Below.Stitch)
                    {
                        if ((double)struwalkerWeldingData.Below.StitchLength > (double)struwalkerWeldingData.Below.StitchPitch)
                            struwalkerWeldingData.Below.StitchOffset = (Length)(-0.5 * ((double)struwalkerWeldingData.Below.StitchPitch + (double)struwalkerWeldingData.Below.StitchLength));
                        else
                            struwalkerWeldingData.Below.StitchOffset = (Length)(0.5 * ((double)struwalkerWeldingData.Below.StitchPitch + (double)struwalkerWeldingData.Below.StitchLength));

                    }
                }
            }

            StruWalker.Welding.Weld.SupplementalWeldDataTekla.WeldTypeEnum weldType = StruWalker.Welding.Weld.SupplementalWeldDataTekla.WeldTypeEnum.WELDING_TYPE_NOT_INITIALIZED;

            StruWalker.Welding.Weld.SupplementalWeldDataTekla.WeldPlacementTypeEnum placement = StruWalker.Welding.Weld.SupplementalWeldDataTekla.WeldPlacementTypeEnum.WELD_PLACEMENT_NOT_INITIALIZED;

            StruWalker.Welding.Weld.SupplementalWeldDataTekla.WeldPreparationTypeEnum preparation = StruWalker.Welding.Weld.SupplementalWeldDataTekla.WeldPreparationTypeEnum.WELD_PREPARATION_NOT_INITIALIZED;

            bool connectAssemblies = false;

            if (teklaWeld is Tekla.Structures.Model.PolygonWeld)
            {
                weldType = StruWalker.Welding.Weld.SupplementalWeldDataTekla.WeldTypeEnum.WELDING_TYPE_POLYGON;
            }
            else if (teklaWeld is Tekla.Structures.Model.LogicalWeld)
            {
                weldType = StruWalker.Welding.Weld.SupplementalWeldDataTekla.WeldTypeEnum.WELDING_TYPE_LOGICAL;
            }
            else if (teklaWeld is Tekla.Structures.Model.Weld)
            {
                weldType = StruWalker.Welding.Weld.SupplementalWeldDataTekla.WeldTypeEnum.WELDING_TYPE_NORMAL;
            }
            else
            {
                weldType = StruWalker.Welding.Weld.SupplementalWeldDataTekla.WeldTypeEnum.WELDING_TYPE_NOT_INITIALIZED;
            }


            switch (teklaWeld.Placement)
            {
                case TeklaBaseWeld.WeldPlacementTypeEnum.PLACEMENT_AUTO:
                    {
                        placement = StruWalker.Welding.Weld.SupplementalWeldDataTekla.WeldPlacementTypeEnum.WELD_PLACEMENT_AUTO;
                        break;
                    }
                case TeklaBaseWeld.WeldPlacementTypeEnum.PLACEMENT_MAX:
                    {
                        placement = StruWalker.Welding.Weld.SupplementalWeldDataTekla.WeldPlacementTypeEnum.WELD_PLACEMENT_MAX;
                        break;
                    }
                case TeklaBaseWeld.WeldPlacementTypeEnum.PLACEMENT_MIN:
                    {
                        placement = StruWalker.Welding.Weld.SupplementalWeldDataTekla.WeldPlacementTypeEnum.WELD_PLACEMENT_MIN;
                        break;
                    }
                default:
                    {
                        placement = StruWalker.Welding.Weld.SupplementalWeldDataTekla.WeldPlacementTypeEnum.WELD_PLACEMENT_NOT_INITIALIZED;
                        break;
                    }
            }


            switch (teklaWeld.Preparation)
            {
                case TeklaBaseWeld.WeldPreparationTypeEnum.PREPARATION_NONE:
                    {
                        preparation = StruWalker.Welding.Weld.SupplementalWeldDataTekla.WeldPreparationTypeEnum.WELD_PREPARATION_NONE;
                        break;
                    }
                case TeklaBaseWeld.WeldPreparationTypeEnum.PREPARATION_AUTO:
                    {
                        preparation = StruWalker.Welding.Weld.SupplementalWeldDataTekla.WeldPreparationTypeEnum.WELD_PREPARATION_AUTO;
                        break;
                    }
                case TeklaBaseWeld.WeldPreparationTypeEnum.PREPARATION_MAIN:
                    {
                        preparation = StruWalker.Welding.Weld.SupplementalWeldDataTekla.WeldPreparationTypeEnum.WELD_PREPARATION_MAIN;
                        break;
                    }
                case TeklaBaseWeld.WeldPreparationTypeEnum.PREPARATION_SECONDARY:
                    {
                        preparation = StruWalker.Welding.Weld.SupplementalWeldDataTekla.WeldPreparationTypeEnum.WELD_PREPARATION_SECONDARY;
                        break;
                    }
                default:
                    {
                        preparation = StruWalker.Welding.Weld.SupplementalWeldDataTekla.WeldPreparationTypeEnum.WELD_PREPARATION_NOT_INITIALIZED;
                        break;
                    }

            }

            connectAssemblies = teklaWeld.ConnectAssemblies;

            AC.Shared.Geometry.SolidModel.BrepSolid struBrep = null;

            Tekla.Structures.Model.Solid teklaSolid = teklaWeld.GetSolid();

            struBrep = ExtractSolid(teklaSolid);

            StruWalker.Welding.Weld.SupplementalWeldDataTekla supplementalWeldData = new StruWalker.Welding.Weld.SupplementalWeldDataTekla(
                                                                                                                                weldType,
                                                                                                                                connectAssemblies,
                                                                                                                                placement,
                                                                                                                                preparation,
                                                                                                                                struBrep);

            StruWalker.Welding.Weld struwalkerWeld = null;

            if(StruWalker.Welding.Weld.ms_ExportUsingNewWeldCalculator)
            {
                List<Nullable<WeldLegOrientation>[]> subpolygonMajorLegWeldOrientationsPerLinearSegment = null;

                if(subWeldPolygon == null)
                {
                    struwalkerWeld = StruWalker.Welding.Weld.CreateWeldForExport(
                        struwalkerModel,
                        struwalkerParentPart,
                        struwalkerOtherPart,
                        struwalkerWeldingSystem,
                        struwalkerWeldingData,
                        topSubWelds,
                        bottomSubWelds,
                        subpolygonMajorLegWeldOrientationsPerLinearSegment,
                        subpolygonMajorLegWeldOrientationsPerLinearSegment,
                        weldAttributes,
                        supplementalWeldData);
                }
                else
                {
                    var topWeldParams = (struwalkerModel.WeldStandard == StruWalker.Welding.Weld.WeldStandard.ISO_2553)
                        ? struwalkerWeldingData.Above : struwalkerWeldingData.Below;

                    var bottomWeldParams = (struwalkerModel.WeldStandard == StruWalker.Welding.Weld.WeldStandard.ISO_2553)
                        ? struwalkerWeldingData.Below : struwalkerWeldingData.Above;

                    bool topConvexifiedSubWeldsGenerated = topWeldParams != null && topWeldParams.WeldType != StruWalker.Welding.Weld.WeldTypeEnum.NONE;
                    bool bottomConvexifiedSubWeldsGenerated = bottomWeldParams != null && bottomWeldParams.WeldType != StruWalker.Welding.Weld.WeldTypeEnum.NONE;

                    List< AC.Shared.Geometry.Vector3[]> topConvexifiedSubWelds = null;
                    List< AC.Shared.Geometry.Vector3[]> bottomConvexifiedSubWelds = null;

                    if(!topConvexifiedSubWeldsGenerated)
                    {
                        topConvexifiedSubWelds = new List<AC.Shared.Geometry.Vector3[]>();
                        bottomConvexifiedSubWelds = new List<AC.Shared.Geometry.Vector3[]>() { subWeldPolygon };
                    }
                    else
                    {
                        topConvexifiedSubWelds = new List<AC.Shared.Geometry.Vector3[]>() { subWeldPolygon };
                        bottomConvexifiedSubWelds = new List<AC.Shared.Geometry.Vector3[]>();
                    }

                    struwalkerWeld = StruWalker.Welding.Weld.CreateWeldForExport(
                        struwalkerModel,
                        struwalkerParentPart,
                        struwalkerOtherPart,
                        struwalkerWeldingSystem,
                        struwalkerWeldingData,
                        topConvexifiedSubWelds,
                        bottomConvexifiedSubWelds,
                        subpolygonMajorLegWeldOrientationsPerLinearSegment,
                        subpolygonMajorLegWeldOrientationsPerLinearSegment,
                        weldAttributes,
                        supplementalWeldData);
                }
            }
            else
            {
                if(subWeldPolygon == null)
                {
                    struwalkerWeld = StruWalker.Welding.Weld.CreateWeld(
                        struwalkerModel,
                        struwalkerParentPart,
                        struwalkerOtherPart,
                        struwalkerWeldingSystem,
                        struwalkerWeldingData,
                        topSubWelds,
                        bottomSubWelds);
                }
                else
                {
                    struwalkerWeld = AC.Applications.StruWalker.Controls.Welding.Weld.CreateWeld(
                        struwalkerModel,
                        struwalkerParentPart,
                        struwalkerOtherPart,
                        struwalkerWeldingSystem,
                        struwalkerWeldingData,
                        subWeldPolygon,
                        false);
                }
            }
           

            if (struwalkerWeld != null)
            {
                struwalkerWeld.DisplayColor = System.Drawing.Color.Magenta;

                struwalkerWeld.SetHistory(StruWalker.Welding.Weld.WeldHistoryEnum.WHE_Modified, false);

                struwalkerWeld.SetAttribute(UniqueIdentifierAttributeKey, teklaWeld.Identifier.GUID.ToString());
                struwalkerWeld.SetAttribute(IdentifierAttributeKey, teklaWeld.Identifier.ID);
                struwalkerWeld.SetAttribute(NameAttributeKey, "WELD");
                struwalkerWeld.SetAttribute(ElementTypeAttributeKey, "IfcFastener");
                struwalkerWeld.SetInstanceID(teklaWeld.Identifier.GUID.ToString());

                struwalkerModel.AddEntity(struwalkerWeld);

                struwalkerWeld.ParentEntity = struwalkerParentPart;

                if(struwalkerParentPart.ParentAssembly != null)
                {
                    struwalkerParentPart.ParentAssembly.AddEntity(struwalkerWeld);
                }
            }

            return struwalkerWeld;
        }
        #endregion

        private static AC.Applications.StruWalker.Controls.Welding.Weld.WeldProcessEnum ConvertWeldProcess(TeklaBaseWeld.WeldProcessTypeEnum teklaWeldProcess)
        {
            switch (teklaWeldProcess)
            {
                case TeklaBaseWeld.WeldProcessTypeEnum.WELD_PROCESS_EGW:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldProcessEnum.ELECTROGAS_WELDING;
                    }
                case TeklaBaseWeld.WeldProcessTypeEnum.WELD_PROCESS_ESW:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldProcessEnum.ELECTROSLAG_WELDING;
                    }
                case TeklaBaseWeld.WeldProcessTypeEnum.WELD_PROCESS_FCAW:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldProcessEnum.FLUX_CORED_ARC_WELDING;
                    }
                case TeklaBaseWeld.WeldProcessTypeEnum.WELD_PROCESS_GMAW:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldProcessEnum.GAS_METAL_ARC_WELDING;
                    }
                case TeklaBaseWeld.WeldProcessTypeEnum.WELD_PROCESS_SAW:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldProcessEnum.SUBMERGED_ARC_WELDING;
                    }
                case TeklaBaseWeld.WeldProcessTypeEnum.WELD_PROCESS_SMAW:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldProcessEnum.SHIELDED_METAL_ARC_WELDING;
                    }
                default:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldProcessEnum.NONE;
                    }
            }
        }

        private static AC.Applications.StruWalker.Controls.Welding.Weld.WeldNDTInspectionEnum ConvertWeldNDTInspection(TeklaBaseWeld.WeldNDTInspectionEnum teklaWeldNDTInspection)
        {
            switch (teklaWeldNDTInspection)
            {
                case TeklaBaseWeld.WeldNDTInspectionEnum.WELD_NDT_INSPECTION_A:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldNDTInspectionEnum.MPI;
                    }
                case TeklaBaseWeld.WeldNDTInspectionEnum.WELD_NDT_INSPECTION_B:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldNDTInspectionEnum.NDE;
                    }
                case TeklaBaseWeld.WeldNDTInspectionEnum.WELD_NDT_INSPECTION_C:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldNDTInspectionEnum.RT;
                    }
                case TeklaBaseWeld.WeldNDTInspectionEnum.WELD_NDT_INSPECTION_D:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldNDTInspectionEnum.PT;
                    }
                case TeklaBaseWeld.WeldNDTInspectionEnum.WELD_NDT_INSPECTION_E:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldNDTInspectionEnum.UT;
                    }
                default:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldNDTInspectionEnum.NONE;
                    }
            }
        }

        private static AC.Applications.StruWalker.Controls.Welding.Weld.WeldElectrodeClassificationEnum ConvertWeldElectrodeClassification(TeklaBaseWeld.WeldElectrodeClassificationEnum teklaWeldElectrodeClassification)
        {
            switch (teklaWeldElectrodeClassification)
            {
                case TeklaBaseWeld.WeldElectrodeClassificationEnum.WELD_ELECTRODE_CLASSIFICATION_E60XX:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldElectrodeClassificationEnum.E60XX;
                    }
                case TeklaBaseWeld.WeldElectrodeClassificationEnum.WELD_ELECTRODE_CLASSIFICATION_E70XX:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldElectrodeClassificationEnum.E70XX;
                    }
                case TeklaBaseWeld.WeldElectrodeClassificationEnum.WELD_ELECTRODE_CLASSIFICATION_E80XX:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldElectrodeClassificationEnum.E80XX;
                    }
                case TeklaBaseWeld.WeldElectrodeClassificationEnum.WELD_ELECTRODE_CLASSIFICATION_E90XX:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldElectrodeClassificationEnum.E90XX;
                    }
                case TeklaBaseWeld.WeldElectrodeClassificationEnum.WELD_ELECTRODE_CLASSIFICATION_E100XX:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldElectrodeClassificationEnum.E100XX;
                    }
                case TeklaBaseWeld.WeldElectrodeClassificationEnum.WELD_ELECTRODE_CLASSIFICATION_E110XX:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldElectrodeClassificationEnum.E110XX;
                    }
                case TeklaBaseWeld.WeldElectrodeClassificationEnum.WELD_ELECTRODE_CLASSIFICATION_E120XX:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldElectrodeClassificationEnum.E120XX;
                    }
                default:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldElectrodeClassificationEnum.NONE;
                    }
            }
        }

        private static AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum ConvertWeldType(TeklaWeldType teklaWeldType)
        {
            switch (teklaWeldType)
            {
                case TeklaWeldType.WELD_TYPE_NONE:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.NONE;
                    }
                case TeklaWeldType.WELD_TYPE_EDGE_FLANGE:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.EdgeFlangeWeld;
                    }
                case TeklaWeldType.WELD_TYPE_SQUARE_GROOVE_SQUARE_BUTT:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.SquareGrooveWeld;
                    }
                case TeklaWeldType.WELD_TYPE_BEVEL_GROOVE_SINGLE_V_BUTT:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.SingleVGrooveWeld;
                    }
                case TeklaWeldType.WELD_TYPE_BEVEL_GROOVE_SINGLE_BEVEL_BUTT:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.SingleBevelGrooveWeld;
                    }
                case TeklaWeldType.WELD_TYPE_SINGLE_V_BUTT_WITH_BROAD_ROOT_FACE:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.SingleVGrooveWeldWithBroadRootFace;
                    }
                case TeklaWeldType.WELD_TYPE_SINGLE_BEVEL_BUTT_WITH_BROAD_ROOT_FACE:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.SingleBevelGrooveWeldWithBroadRootFace;
                    }
                case TeklaWeldType.WELD_TYPE_U_GROOVE_SINGLE_U_BUTT:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.SingleUGrooveWeld;
                    }
                case TeklaWeldType.WELD_TYPE_J_GROOVE_J_BUTT:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.JGrooveWeld;
                    }
                case TeklaWeldType.WELD_TYPE_BEVEL_BACKING:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.BevelBackingWeld;
                    }
                case TeklaWeldType.WELD_TYPE_FILLET:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.FilletWeld;
                    }
                case TeklaWeldType.WELD_TYPE_PLUG:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.PlugWeld;
                    }
                case TeklaWeldType.WELD_TYPE_SPOT:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.SpotWeld;
                    }
                case TeklaWeldType.WELD_TYPE_SEAM:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.SeamWeld;
                    }
                case TeklaWeldType.WELD_TYPE_SLOT:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.SlotWeld;
                    }
                case TeklaWeldType.WELD_TYPE_FLARE_BEVEL_GROOVE:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.FlareBevelGrooveWeld;
                    }
                case TeklaWeldType.WELD_TYPE_FLARE_V_GROOVE:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.FlareVGrooveWeld;
                    }
                case TeklaWeldType.WELD_TYPE_CORNER_FLANGE:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.FlangedCornerWeld;
                    }
                case TeklaWeldType.WELD_TYPE_PARTIAL_PENETRATION_SINGLE_BEVEL_BUTT_PLUS_FILLET:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.PartialPenetrationSingleBevelPlusFilletWeld;
                    }
                case TeklaWeldType.WELD_TYPE_PARTIAL_PENETRATION_SQUARE_GROOVE_PLUS_FILLET:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.PartialPenetrationSquareGroovePlusFilletWeld;
                    }
                case TeklaWeldType.WELD_TYPE_MELT_THROUGH:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.MeltThroughWeld;
                    }
                case TeklaWeldType.WELD_TYPE_STEEP_FLANKED_BEVEL_GROOVE_SINGLE_V_BUTT:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.SteepFlankedSingleVGrooveWeld;
                    }
                case TeklaWeldType.WELD_TYPE_STEEP_FLANKED_BEVEL_GROOVE_SINGLE_BEVEL_BUTT:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.SteepFlankedSingleBevelGrooveWeld;
                    }
                case TeklaWeldType.WELD_TYPE_EDGE:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.EdgeWeld;
                    }
                case TeklaWeldType.WELD_TYPE_ISO_SURFACING:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.SurfacingWeld;
                    }
                case TeklaWeldType.WELD_TYPE_FOLD:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.FoldWeld;
                    }
                case TeklaWeldType.WELD_TYPE_INCLINED:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.InclinedWeld;
                    }
                default:
                    {
                        return AC.Applications.StruWalker.Controls.Welding.Weld.WeldTypeEnum.NONE;
                    }
            }
        }
    }

    #endregion
}
