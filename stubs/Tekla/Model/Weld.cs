// Stand-in for the Tekla Structures Open API: welds, stored plainly in the model file:
//   <Weld|PolygonWeld|LogicalWeld ID GUID MainObject="id" SecondaryObject="id" Origin AxisX AxisY
//       TypeAbove SizeAbove ... (every weld property by its name)>
//     <WeldGeometry Position="UpSeam|DownSeam"><Polygon><Point X Y Z/>...</Polygon>...</WeldGeometry>
//     (polygons in the weld's coordinate system: the seam's cross-sections in order along it)
//     PolygonWeld: <Polygon><Point X Y Z/>...</Polygon>, the weld's path in global coordinates
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model.Welding;

namespace Tekla.Structures.Model
{
    /// <summary>
    /// Points of a polygon.
    /// </summary>
    public class Polygon
    {
        /// <summary>
        /// The constructor is internal, so callers cannot build a polygon from this stub. Tekla's
        /// Polygon has a public parameterless constructor, and callers fill it by adding points to
        /// Points.
        /// </summary>
        internal Polygon(IEnumerable<Point> points)
        {
            Points = new ArrayList(points.ToArray());
        }

        public ArrayList Points { get; private set; }

        internal static Polygon Read(XElement element, Func<Point, Point> convert)
        {
            return new Polygon(element.Elements("Point").Select(ModelStore.ElementPoint).Select(convert));
        }
    }

    public abstract class BaseWeld : ModelObject
    {
        public enum WeldTypeEnum
        {
            WELD_TYPE_NONE,
            WELD_TYPE_EDGE_FLANGE,
            WELD_TYPE_SQUARE_GROOVE_SQUARE_BUTT,
            WELD_TYPE_BEVEL_GROOVE_SINGLE_V_BUTT,
            WELD_TYPE_BEVEL_GROOVE_SINGLE_BEVEL_BUTT,
            WELD_TYPE_SINGLE_V_BUTT_WITH_BROAD_ROOT_FACE,
            WELD_TYPE_SINGLE_BEVEL_BUTT_WITH_BROAD_ROOT_FACE,
            WELD_TYPE_U_GROOVE_SINGLE_U_BUTT,
            WELD_TYPE_J_GROOVE_J_BUTT,
            WELD_TYPE_BEVEL_BACKING,
            WELD_TYPE_FILLET,
            WELD_TYPE_PLUG,
            WELD_TYPE_SPOT,
            WELD_TYPE_SEAM,
            WELD_TYPE_SLOT,
            WELD_TYPE_FLARE_BEVEL_GROOVE,
            WELD_TYPE_FLARE_V_GROOVE,
            WELD_TYPE_CORNER_FLANGE,
            WELD_TYPE_PARTIAL_PENETRATION_SINGLE_BEVEL_BUTT_PLUS_FILLET,
            WELD_TYPE_PARTIAL_PENETRATION_SQUARE_GROOVE_PLUS_FILLET,
            WELD_TYPE_MELT_THROUGH,
            WELD_TYPE_STEEP_FLANKED_BEVEL_GROOVE_SINGLE_V_BUTT,
            WELD_TYPE_STEEP_FLANKED_BEVEL_GROOVE_SINGLE_BEVEL_BUTT,
            WELD_TYPE_EDGE,
            WELD_TYPE_ISO_SURFACING,
            WELD_TYPE_FOLD,
            WELD_TYPE_INCLINED
        }

        public enum WeldProcessTypeEnum
        {
            WELD_PROCESS_SAW,
            WELD_PROCESS_SMAW,
            WELD_PROCESS_GMAW,
            WELD_PROCESS_FCAW,
            WELD_PROCESS_ESW,
            WELD_PROCESS_EGW
        }

        public enum WeldNDTInspectionEnum
        {
            WELD_NDT_INSPECTION_A,
            WELD_NDT_INSPECTION_B,
            WELD_NDT_INSPECTION_C,
            WELD_NDT_INSPECTION_D,
            WELD_NDT_INSPECTION_E
        }

        public enum WeldElectrodeClassificationEnum
        {
            WELD_ELECTRODE_CLASSIFICATION_E60XX,
            WELD_ELECTRODE_CLASSIFICATION_E70XX,
            WELD_ELECTRODE_CLASSIFICATION_E80XX,
            WELD_ELECTRODE_CLASSIFICATION_E90XX,
            WELD_ELECTRODE_CLASSIFICATION_E100XX,
            WELD_ELECTRODE_CLASSIFICATION_E110XX,
            WELD_ELECTRODE_CLASSIFICATION_E120XX
        }

        public enum WeldContourEnum
        {
            WELD_CONTOUR_NONE,
            WELD_CONTOUR_FLUSH,
            WELD_CONTOUR_CONVEX,
            WELD_CONTOUR_CONCAVE
        }

        public enum WeldFinishEnum
        {
            WELD_FINISH_NONE,
            WELD_FINISH_GRIND,
            WELD_FINISH_MACHINE,
            WELD_FINISH_CHIP,
            WELD_FINISH_FLUSH,
            WELD_FINISH_SMOOTH
        }

        public enum WeldIntermittentTypeEnum
        {
            CONTINUOUS,
            STAGGERED_INTERMITTENT
        }

        public enum WeldPlacementTypeEnum
        {
            PLACEMENT_AUTO,
            PLACEMENT_MAX,
            PLACEMENT_MIN
        }

        public enum WeldPreparationTypeEnum
        {
            PREPARATION_NONE,
            PREPARATION_AUTO,
            PREPARATION_MAIN,
            PREPARATION_SECONDARY
        }

        /// <summary>
        /// MainObject and SecondaryObject can only be set inside this class, so here they come only
        /// from the model file through Read. In Tekla both have public setters and are assigned
        /// before the weld is inserted.
        /// </summary>
        public ModelObject MainObject { get; private set; }

        public ModelObject SecondaryObject { get; private set; }

        public WeldTypeEnum TypeAbove { get; set; }

        public WeldTypeEnum TypeBelow { get; set; }

        public bool AroundWeld { get; set; }

        public string ReferenceText { get; set; }

        public string Standard { get; set; }

        public WeldElectrodeClassificationEnum ElectrodeClassification { get; set; }

        public double ElectrodeCoefficient { get; set; }

        public double ElectrodeStrength { get; set; }

        public WeldNDTInspectionEnum NDTInspection { get; set; }

        public bool ShopWeld { get; set; }

        public double SizeAbove { get; set; }

        public double SizeBelow { get; set; }

        public double AngleAbove { get; set; }

        public double AngleBelow { get; set; }

        public WeldContourEnum ContourAbove { get; set; }

        public WeldContourEnum ContourBelow { get; set; }

        public double EffectiveThroatAbove { get; set; }

        public double EffectiveThroatBelow { get; set; }

        public string PrefixAboveLine { get; set; }

        public string PrefixBelowLine { get; set; }

        public WeldFinishEnum FinishAbove { get; set; }

        public WeldFinishEnum FinishBelow { get; set; }

        public double RootFaceAbove { get; set; }

        public double RootFaceBelow { get; set; }

        public double RootOpeningAbove { get; set; }

        public double RootOpeningBelow { get; set; }

        public WeldProcessTypeEnum ProcessType { get; set; }

        public WeldIntermittentTypeEnum IntermittentType { get; set; }

        public double PitchAbove { get; set; }

        public double PitchBelow { get; set; }

        public double LengthAbove { get; set; }

        public double LengthBelow { get; set; }

        public WeldPlacementTypeEnum Placement { get; set; }

        public WeldPreparationTypeEnum Preparation { get; set; }

        public bool ConnectAssemblies { get; set; }

        internal override void Read(XElement element)
        {
            base.Read(element);
            MainObject = ModelStore.Ids(element, "MainObject").Select(Create).FirstOrDefault();
            SecondaryObject = ModelStore.Ids(element, "SecondaryObject").Select(Create).FirstOrDefault();
        }

        /// <summary>
        /// The seams of the weld, their polygons in the weld's coordinate system.
        /// </summary>
        public ArrayList GetWeldGeometries()
        {
            XElement element = Element;
            return element == null ? new ArrayList() : new ArrayList(element.Elements("WeldGeometry").Select(geometry => new WeldGeometry(
                geometry.Elements("Polygon").Select(polygon => Polygon.Read(polygon, point => point)),
                (WeldSeamPositionEnum)Enum.Parse(typeof(WeldSeamPositionEnum), (string)geometry.Attribute("Position") ?? "UpSeam"))).ToArray());
        }

        /// <summary>
        /// The bead through the cross-sections of the first seam, or null when it has fewer than two.
        /// </summary>
        public Solid GetSolid()
        {
            XElement element = Element;
            WeldGeometry seam = GetWeldGeometries().Cast<WeldGeometry>().FirstOrDefault();
            if (element == null || seam == null || seam.Polygons.Count < 2)
            {
                return null;
            }
            var plane = new TransformationPlane(GlobalCoordinateSystem(element));
            return new Solid(seam.Polygons.Cast<Polygon>().Select(polygon => polygon.Points.Cast<Point>().Select(plane.ToGlobal).ToList()).ToList());
        }
    }

    public class Weld : BaseWeld
    {
    }

    public class PolygonWeld : BaseWeld
    {
        /// <summary>
        /// The weld's path in the current plane.
        /// </summary>
        public Polygon Polygon { get; private set; }

        internal override void Read(XElement element)
        {
            base.Read(element);
            XElement polygon = element.Element("Polygon");
            Polygon = polygon == null ? new Polygon(new Point[0]) : Polygon.Read(polygon, WorkPlaneHandler.Current.ToLocal);
        }
    }

    /// <summary>
    /// A weld that joins other welds.
    /// </summary>
    public class LogicalWeld : BaseWeld
    {
    }
}

namespace Tekla.Structures.Model.Welding
{
    public enum WeldSeamPositionEnum
    {
        UpSeam,
        DownSeam
    }

    /// <summary>
    /// One seam of a weld: its polygons and its side.
    /// </summary>
    public class WeldGeometry
    {
        internal WeldGeometry(IEnumerable<Polygon> polygons, WeldSeamPositionEnum position)
        {
            Polygons = new ArrayList(polygons.ToArray());
            Position = position;
        }

        public ArrayList Polygons { get; private set; }

        public WeldSeamPositionEnum Position { get; private set; }
    }
}
