// Replacement for the viewer library's welds (AC.Applications.StruWalker.Controls.Welding): weld entities.
// The weld-shape calculators are not rebuilt: a weld keeps the data it was created from (parts, welding
// system, input data, sub-weld polygons, the host's weld solid) so that the document shows it.
using System;
using System.Collections.Generic;
using System.Drawing;
using AC.Shared.Geometry;
using AC.Shared.Geometry.SolidModel;
using AC.Shared.Utility;

namespace AC.Applications.StruWalker.Controls.Welding
{
    /// <summary>
    /// The direction of a weld's major leg on one segment of a sub-weld polygon.
    /// </summary>
    public enum WeldLegOrientation
    {
    }

    /// <summary>
    /// A weld between two part entities. Its body is the weld solid given with the supplemental
    /// data, if any, in model coordinates (identity transform).
    /// </summary>
    public class Weld : Entity
    {
        /// <summary>
        /// True: the export creates welds by CreateWeldForExport (with the host's weld solid and
        /// weld attributes); false: by CreateWeld.
        /// </summary>
        public static bool ms_ExportUsingNewWeldCalculator = true;

        private const string WeldTypeAboveKey = "Weld Type Above";
        private const string WeldTypeBelowKey = "Weld Type Below";
        private const string WeldSizeAboveKey = "Weld Size Above";
        private const string WeldSizeBelowKey = "Weld Size Below";
        private const string ShopWeldKey = "Shop Weld";
        private const string WeldErrorsKey = "Weld Errors";

        private readonly List<WeldHistoryEnum> mHistory = new List<WeldHistoryEnum>();

        /// <summary>
        /// The marking standard. Tekla marking is ISO 2553 marking, so Tekla and ISO_2553 are one
        /// value, as are AISC and AISC_14.
        /// </summary>
        public enum WeldStandard
        {
            Tekla = 0,
            ISO_2553 = Tekla,
            AISC = 1,
            AISC_14 = AISC,
        }

        /// <summary>The weld types.</summary>
        public enum WeldTypeEnum
        {
            NONE, EdgeFlangeWeld, SquareGrooveWeld, SingleVGrooveWeld, SingleBevelGrooveWeld,
            SingleVGrooveWeldWithBroadRootFace, SingleBevelGrooveWeldWithBroadRootFace, SingleUGrooveWeld,
            JGrooveWeld, BevelBackingWeld, FilletWeld, PlugWeld, SpotWeld, SeamWeld, SlotWeld,
            FlareBevelGrooveWeld, FlareVGrooveWeld, FlangedCornerWeld, PartialPenetrationSingleBevelPlusFilletWeld,
            PartialPenetrationSquareGroovePlusFilletWeld, MeltThroughWeld, SteepFlankedSingleVGrooveWeld,
            SteepFlankedSingleBevelGrooveWeld, EdgeWeld, SurfacingWeld, FoldWeld, InclinedWeld,
        }

        /// <summary>Whether a weld size is the leg length or the throat thickness.</summary>
        public enum WeldSizeDefinitionEnum
        {
            Leg,
            Throat,
        }

        /// <summary>The welding processes.</summary>
        public enum WeldProcessEnum
        {
            NONE, ELECTROGAS_WELDING, ELECTROSLAG_WELDING, FLUX_CORED_ARC_WELDING, GAS_METAL_ARC_WELDING,
            SUBMERGED_ARC_WELDING, SHIELDED_METAL_ARC_WELDING,
        }

        /// <summary>The non-destructive tests.</summary>
        public enum WeldNDTInspectionEnum
        {
            NONE, MPI, NDE, RT, PT, UT,
        }

        /// <summary>The electrode classifications.</summary>
        public enum WeldElectrodeClassificationEnum
        {
            NONE, E60XX, E70XX, E80XX, E90XX, E100XX, E110XX, E120XX,
        }

        /// <summary>The surface contours.</summary>
        public enum WeldContourEnum
        {
            WELD_CONTOUR_NONE, WELD_CONTOUR_FLAT, WELD_CONTOUR_CONVEX, WELD_CONTOUR_CONCAVE,
        }

        /// <summary>The surface finishes.</summary>
        public enum WeldFinishEnum
        {
            WELD_FINISH_NONE, WELD_FINISH_GRIND, WELD_FINISH_MACHINE, WELD_FINISH_CHIP, WELD_FINISH_FLUSH, WELD_FINISH_SMOOTH,
        }

        /// <summary>The states a weld's history records.</summary>
        public enum WeldHistoryEnum
        {
            WHE_Modified,
        }

        /// <summary>
        /// What the host model says about a weld beyond its marking: its kind, placement, preparation
        /// and the solid the host computed for it.
        /// </summary>
        public class SupplementalWeldDataTekla
        {
            /// <summary>The host's weld kinds.</summary>
            public enum WeldTypeEnum
            {
                WELDING_TYPE_NOT_INITIALIZED, WELDING_TYPE_NORMAL, WELDING_TYPE_POLYGON, WELDING_TYPE_LOGICAL,
            }

            /// <summary>The host's weld placements.</summary>
            public enum WeldPlacementTypeEnum
            {
                WELD_PLACEMENT_NOT_INITIALIZED, WELD_PLACEMENT_AUTO, WELD_PLACEMENT_MAX, WELD_PLACEMENT_MIN,
            }

            /// <summary>The host's edge preparations.</summary>
            public enum WeldPreparationTypeEnum
            {
                WELD_PREPARATION_NOT_INITIALIZED, WELD_PREPARATION_NONE, WELD_PREPARATION_AUTO,
                WELD_PREPARATION_MAIN, WELD_PREPARATION_SECONDARY,
            }

            /// <summary>
            /// Creates the data; <paramref name="teklaSolid"/> (may be null) is the host's weld solid in
            /// model coordinates.
            /// </summary>
            public SupplementalWeldDataTekla(WeldTypeEnum weldType, bool connectAssemblies, WeldPlacementTypeEnum placement,
                WeldPreparationTypeEnum preparation, BrepSolid teklaSolid)
            {
                WeldType = weldType;
                ConnectAssemblies = connectAssemblies;
                Placement = placement;
                Preparation = preparation;
                TeklaSolid = teklaSolid;
            }

            internal WeldTypeEnum WeldType { get; private set; }

            internal bool ConnectAssemblies { get; private set; }

            internal WeldPlacementTypeEnum Placement { get; private set; }

            internal WeldPreparationTypeEnum Preparation { get; private set; }

            internal BrepSolid TeklaSolid { get; private set; }
        }

        private Weld(StruWalkerModel model, Body body)
            : base(model, body, Matrix4.Identity, Color.Empty)
        {
        }

        internal Entity ParentPart { get; private set; }

        internal Entity OtherPart { get; private set; }

        internal CoordinateSystem WeldingSystem { get; private set; }

        internal WeldInputData InputData { get; private set; }

        internal List<Vector3[]> TopSubWelds { get; private set; }

        internal List<Vector3[]> BottomSubWelds { get; private set; }

        internal bool ClosedPolygon { get; private set; }

        internal List<WeldLegOrientation?[]> TopMajorLegOrientations { get; private set; }

        internal List<WeldLegOrientation?[]> BottomMajorLegOrientations { get; private set; }

        internal SupplementalWeldDataTekla SupplementalData { get; private set; }

        internal IList<WeldHistoryEnum> History
        {
            get { return mHistory; }
        }

        /// <summary>
        /// Creates a weld from the host's data: sub-weld polygons of each side (global coordinates),
        /// their major leg orientations (may be null), the host's weld attribute text (e.g. errors) and
        /// the supplemental data, whose solid becomes the weld's body. Returns null when there is
        /// neither a polygon nor a solid.
        /// </summary>
        public static Weld CreateWeldForExport(StruWalkerModel model, Entity parentPart, Entity otherPart, CoordinateSystem weldingSystem,
            WeldInputData weldInputData, List<Vector3[]> topSubWelds, List<Vector3[]> bottomSubWelds,
            List<WeldLegOrientation?[]> topMajorLegOrientations, List<WeldLegOrientation?[]> bottomMajorLegOrientations,
            string weldAttributes, SupplementalWeldDataTekla supplementalData)
        {
            Weld weld = Create(model, parentPart, otherPart, weldingSystem, weldInputData, topSubWelds, bottomSubWelds,
                supplementalData == null ? null : supplementalData.TeklaSolid);
            if (weld != null)
            {
                weld.TopMajorLegOrientations = topMajorLegOrientations;
                weld.BottomMajorLegOrientations = bottomMajorLegOrientations;
                weld.SupplementalData = supplementalData;
                if (!string.IsNullOrEmpty(weldAttributes))
                    weld.SetAttribute(WeldErrorsKey, weldAttributes);
            }
            return weld;
        }

        /// <summary>
        /// Creates a weld from the sub-weld polygons of each side (global coordinates). Returns null
        /// when there is no polygon.
        /// </summary>
        public static Weld CreateWeld(StruWalkerModel model, Entity parentPart, Entity otherPart, CoordinateSystem weldingSystem,
            WeldInputData weldInputData, List<Vector3[]> topSubWelds, List<Vector3[]> bottomSubWelds)
        {
            return Create(model, parentPart, otherPart, weldingSystem, weldInputData, topSubWelds, bottomSubWelds, null);
        }

        /// <summary>
        /// Creates a weld along one polygon (global coordinates); <paramref name="closedPolygon"/> says
        /// whether its last point joins its first. Returns null for an empty polygon.
        /// </summary>
        public static Weld CreateWeld(StruWalkerModel model, Entity parentPart, Entity otherPart, CoordinateSystem weldingSystem,
            WeldInputData weldInputData, Vector3[] weldPolygon, bool closedPolygon)
        {
            var polygons = new List<Vector3[]>();
            if (weldPolygon != null && weldPolygon.Length > 0)
                polygons.Add(weldPolygon);
            Weld weld = Create(model, parentPart, otherPart, weldingSystem, weldInputData, polygons, null, null);
            if (weld != null)
                weld.ClosedPolygon = closedPolygon;
            return weld;
        }

        /// <summary>
        /// Adds the weld attribute definitions (weld type and size of each side, shop weld, weld
        /// errors) that the model lacks.
        /// </summary>
        public static void EnsureAttributeDefinitions(StruWalkerModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            var definitions = new[]
            {
                Tuple.Create(WeldTypeAboveKey, typeof(string)), Tuple.Create(WeldTypeBelowKey, typeof(string)),
                Tuple.Create(WeldSizeAboveKey, typeof(Length)), Tuple.Create(WeldSizeBelowKey, typeof(Length)),
                Tuple.Create(ShopWeldKey, typeof(bool)), Tuple.Create(WeldErrorsKey, typeof(string)),
            };
            foreach (Tuple<string, Type> definition in definitions)
            {
                if (model.GetAttributeDefinition(definition.Item1) == null)
                    model.AddAttributeDefinition(definition.Item1, definition.Item2);
            }
        }

        /// <summary>
        /// Records a history state; <paramref name="clearEarlier"/> drops the states recorded before.
        /// </summary>
        public void SetHistory(WeldHistoryEnum history, bool clearEarlier)
        {
            if (clearEarlier)
                mHistory.Clear();
            mHistory.Add(history);
        }

        private static Weld Create(StruWalkerModel model, Entity parentPart, Entity otherPart, CoordinateSystem weldingSystem,
            WeldInputData weldInputData, List<Vector3[]> topSubWelds, List<Vector3[]> bottomSubWelds, BrepSolid solid)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            if (parentPart == null)
                throw new ArgumentNullException("parentPart");
            if (otherPart == null)
                throw new ArgumentNullException("otherPart");
            if (weldInputData == null)
                throw new ArgumentNullException("weldInputData");
            var top = new List<Vector3[]>(topSubWelds ?? new List<Vector3[]>());
            var bottom = new List<Vector3[]>(bottomSubWelds ?? new List<Vector3[]>());
            if (top.Count == 0 && bottom.Count == 0 && solid == null)
                return null;

            var weld = new Weld(model, solid == null ? null : new Body(model, solid, false))
            {
                ParentPart = parentPart,
                OtherPart = otherPart,
                WeldingSystem = weldingSystem,
                InputData = weldInputData,
                TopSubWelds = top,
                BottomSubWelds = bottom,
            };
            EnsureAttributeDefinitions(model);
            weld.SetAttribute(WeldTypeAboveKey, weldInputData.Above.WeldType.ToString());
            weld.SetAttribute(WeldTypeBelowKey, weldInputData.Below.WeldType.ToString());
            weld.SetAttribute(WeldSizeAboveKey, weldInputData.Above.Size);
            weld.SetAttribute(WeldSizeBelowKey, weldInputData.Below.Size);
            weld.SetAttribute(ShopWeldKey, weldInputData.ShopWeld);
            return weld;
        }
    }
}
