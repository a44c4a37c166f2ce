// Stand-in for the Tekla Structures Open API: parts (beams and contour plates) and assemblies. A part's body is
// a prism: a beam's is a box along its axis sized from the profile catalogue's h and b, a contour plate's is its
// contour swept through its thickness. Dimensions, volume, area, weight and centre of gravity are derived from it
// (densities from the material catalogue). Its cut planes cut the solid of every forming state but RAW.
//   <Beam ID GUID Name Profile Material Class Finish StartPoint="x y z" EndPoint="x y z" [Phase]>
//       [<Position Plane Depth Rotation PlaneOffset DepthOffset RotationOffset/>] [<StartPointOffset Dx Dy Dz/>]
//       [<EndPointOffset Dx Dy Dz/>] [<DeformingData Cambering/>]
//   <ContourPlate ...> with <ContourPoint X Y Z/> children (and Position: Depth decides the side of the thickness)
//   <Assembly ID GUID Name MainPart="id" SecondaryParts="id ..." SubAssemblies="id ..." [AssemblyType]>
//   under a part: <CutPlane Origin="x y z" AxisX="x y z" AxisY="x y z"/>, cutting off the end of the part on the side
//   AxisX × AxisY points to
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class Material
    {
        public string MaterialString { get; set; }
    }

    public class Profile
    {
        public string ProfileString { get; set; }
    }

    public class DeformingData
    {
        public double Cambering { get; set; }
    }

    /// <summary>
    /// An end offset in the beam's coordinate system (Dx along the axis).
    /// </summary>
    public class Offset
    {
        public double Dx { get; set; }

        public double Dy { get; set; }

        public double Dz { get; set; }
    }

    /// <summary>
    /// Where the profile lies about the reference line: Plane across it in the beam's Z direction, Depth in its
    /// Y direction, Rotation about the axis in quarter turns plus RotationOffset degrees.
    /// </summary>
    public class Position
    {
        public enum PlaneEnum
        {
            MIDDLE,
            LEFT,
            RIGHT
        }

        public enum DepthEnum
        {
            MIDDLE,
            FRONT,
            BEHIND
        }

        public enum RotationEnum
        {
            FRONT,
            TOP,
            BACK,
            BELOW
        }

        public PlaneEnum Plane { get; set; }

        public double PlaneOffset { get; set; }

        public DepthEnum Depth { get; set; }

        public double DepthOffset { get; set; }

        public RotationEnum Rotation { get; set; }

        public double RotationOffset { get; set; }
    }

    public abstract class Part : ModelObject
    {
        private static readonly string[] DerivedNames = { "LENGTH", "WIDTH", "HEIGHT", "VOLUME", "AREA", "WEIGHT", "COG_X", "COG_Y", "COG_Z",
            "PROFILE_TYPE", "PROFILE.FLANGE_THICKNESS", "PROFILE.WEB_THICKNESS", "PROFILE.PLATE_THICKNESS", "PROFILE", "MATERIAL",
            "MATERIAL.PLATE_DENSITY", "MATERIAL.PROFILE_DENSITY" };

        public enum CastUnitTypeEnum
        {
            PRECAST,
            CAST_IN_PLACE
        }

        protected Part()
        {
            Material = new Material();
            Profile = new Profile();
            DeformingData = new DeformingData();
            Position = new Position();
        }

        public string Name { get; set; }

        public string Class { get; set; }

        public string Finish { get; set; }

        public Material Material { get; set; }

        public Profile Profile { get; set; }

        public DeformingData DeformingData { get; set; }

        public Position Position { get; set; }

        internal override void Read(XElement element)
        {
            base.Read(element);
            Material.MaterialString = (string)element.Attribute("Material");
            Profile.ProfileString = (string)element.Attribute("Profile");
            DeformingData = Child<DeformingData>(element, "DeformingData");
            Position = Child<Position>(element, "Position");
        }

        /// <summary>
        /// The body in global coordinates, from the part's element.
        /// </summary>
        internal abstract PartBody Body(XElement element);

        public Solid GetSolid()
        {
            return GetSolid(Solid.SolidCreationTypeEnum.NORMAL);
        }

        /// <summary>
        /// The body with its cut planes cut off, or without them for the RAW state (the stand-in has no
        /// fittings or other cuts, so the other states give the same solid).
        /// </summary>
        public Solid GetSolid(Solid.SolidCreationTypeEnum formingStates)
        {
            XElement element = Element;
            if (element == null)
            {
                return null;
            }
            List<List<Point>> sections = Body(element).Sections;
            foreach (XElement cut in formingStates == Solid.SolidCreationTypeEnum.RAW ? Enumerable.Empty<XElement>() : element.Elements("CutPlane"))
            {
                Point origin = ModelStore.ParsePoint((string)cut.Attribute("Origin"));
                Vector normal = new Vector(ModelStore.ParsePoint((string)cut.Attribute("AxisX"))).Cross(new Vector(ModelStore.ParsePoint((string)cut.Attribute("AxisY"))));
                List<Point> first = sections[0], last = sections[sections.Count - 1];
                for (int i = 0; i < first.Count; i++)
                {
                    // An end point on the cut-off side moves along its edge of the prism to the plane.
                    double atFirst = normal.Dot(first[i] - origin), atLast = normal.Dot(last[i] - origin);
                    if (atFirst * atLast < 0 && Math.Max(atFirst, atLast) > Point.Epsilon)
                    {
                        Point onPlane = first[i] + (last[i] - first[i]).Scale(atFirst / (atFirst - atLast));
                        first[i] = atFirst > 0 ? onPlane : first[i];
                        last[i] = atLast > 0 ? onPlane : last[i];
                    }
                }
            }
            return new Solid(sections);
        }

        /// <summary>
        /// The start and end of the line through the profile's centre (no cuts or fittings to leave out).
        /// </summary>
        public ArrayList GetCenterLine(bool withCutsFittings)
        {
            XElement element = Element;
            return element == null ? new ArrayList() : new ArrayList(Body(element).CenterLine.Select(WorkPlaneHandler.Current.ToLocal).ToArray());
        }

        /// <summary>
        /// The assembly whose main or secondary part this is, or null.
        /// </summary>
        public Assembly GetAssembly()
        {
            XElement assembly = ModelStore.Objects.FirstOrDefault(element => element.Name == "Assembly"
                && (ModelStore.Ids(element, "MainPart").Contains(Identifier.ID) || ModelStore.Ids(element, "SecondaryParts").Contains(Identifier.ID)));
            return assembly == null ? null : (Assembly)Create(assembly);
        }

        /// <summary>
        /// The bolt groups that bolt this part (as part to bolt to, part to be bolted or other part).
        /// </summary>
        public ModelObjectEnumerator GetBolts()
        {
            return Related(new[] { "PartToBoltTo", "PartToBeBolted", "OtherPartsToBolt" });
        }

        /// <summary>
        /// The reinforcements whose Father is this part.
        /// </summary>
        public ModelObjectEnumerator GetReinforcements()
        {
            return Related(new[] { "Father" });
        }

        internal override object Derive(XElement element, string name)
        {
            if (!DerivedNames.Contains(name))
            {
                return base.Derive(element, name);
            }
            PartBody body = Body(element);
            Point startCentre = Solid.Centroid(body.Sections[0]);
            Point endCentre = Solid.Centroid(body.Sections[1]);
            double sweep = Distance.PointToPoint(startCentre, endCentre);
            double volume = body.SectionArea * sweep;
            Point centre = (startCentre + endCentre).Scale(0.5);
            XElement material = CatalogFiles.FindMaterial((string)element.Attribute("Material"));
            switch (name)
            {
                case "LENGTH":
                    return body.Length;
                case "WIDTH":
                    return body.Width;
                case "HEIGHT":
                    return body.Height;
                case "VOLUME":
                    return volume;
                case "AREA":
                    return body.Perimeter * sweep + 2 * body.SectionArea;
                case "WEIGHT":
                    // Density in kg/m3, volume in mm3.
                    return material == null || material.Attribute("Density") == null ? null : (object)(volume * (double)material.Attribute("Density") * 1e-9);
                case "COG_X":
                    return centre.X;
                case "COG_Y":
                    return centre.Y;
                case "COG_Z":
                    return centre.Z;
                case "PROFILE_TYPE":
                    return body.Section.ReportType;
                case "PROFILE.FLANGE_THICKNESS":
                    return body.Section.FlangeThickness;
                case "PROFILE.WEB_THICKNESS":
                    return body.Section.WebThickness;
                case "PROFILE.PLATE_THICKNESS":
                    return body.Section.PlateThickness;
                case "PROFILE":
                    return (string)element.Attribute("Profile");
                case "MATERIAL":
                    return (string)element.Attribute("Material");
                case "MATERIAL.PLATE_DENSITY":
                case "MATERIAL.PROFILE_DENSITY":
                    return material == null || material.Attribute("Density") == null ? null : (object)(double)material.Attribute("Density");
                default:
                    return base.Derive(element, name);
            }
        }

        /// <summary>
        /// The values of a nested value object, from the child element of that name (defaults when there is none).
        /// </summary>
        internal static T Child<T>(XElement element, string name) where T : new()
        {
            var value = new T();
            ModelStore.ReadValues(value, element.Element(name));
            return value;
        }

        /// <summary>
        /// The objects whose element names this part in one of the attributes.
        /// </summary>
        private ModelObjectEnumerator Related(string[] attributeNames)
        {
            var related = ModelStore.Objects.Where(element => attributeNames.Any(attribute => ModelStore.Ids(element, attribute).Contains(Identifier.ID)));
            return new ModelObjectEnumerator(related.Select(Create).Where(modelObject => modelObject != null));
        }
    }

    /// <summary>
    /// A part's prism in global coordinates with its reported dimensions.
    /// </summary>
    internal class PartBody
    {
        internal List<List<Point>> Sections;
        internal List<Point> CenterLine;
        internal ProfileSection Section;
        internal double Length;
        internal double Width;
        internal double Height;
        internal double SectionArea;
        internal double Perimeter;
    }

    /// <summary>
    /// A profile's outer size (Height along the part's Y, Width along Z), section area and perimeter (plain
    /// formulas without fillets) and thicknesses, from the catalogue or a parametric plate profile.
    /// </summary>
    internal class ProfileSection
    {
        internal string ReportType = string.Empty;
        internal double Height;
        internal double Width;
        internal double Area;
        internal double Perimeter;
        internal double FlangeThickness;
        internal double WebThickness;
        internal double PlateThickness;

        internal static ProfileSection Of(string profileString)
        {
            var section = new ProfileSection();
            XElement profile = CatalogFiles.FindProfile(profileString);
            if (profile != null)
            {
                var item = new LibraryProfileItem();
                item.Select(profileString);
                Func<string, double> value = symbol => CatalogFiles.Parameter(profile, symbol);
                double h = value("h"), b = value("b"), s = value("s"), t = value("t"), t1 = value("t1"), d = value("d");
                h = h > 0 ? h : d;
                b = b > 0 ? b : h;
                section.ReportType = (string)profile.Attribute("Type") ?? string.Empty;
                section.Height = h;
                section.Width = b;
                section.FlangeThickness = t > 0 ? t : t1;
                section.WebThickness = s > 0 ? s : t1;
                switch (item.ProfileItemType)
                {
                    case ProfileItem.ProfileItemTypeEnum.PROFILE_I:
                    case ProfileItem.ProfileItemTypeEnum.PROFILE_U:
                    case ProfileItem.ProfileItemTypeEnum.PROFILE_C:
                        section.Area = 2 * b * t + (h - 2 * t) * s;
                        section.Perimeter = 4 * b + 2 * h - 2 * s;
                        break;
                    case ProfileItem.ProfileItemTypeEnum.PROFILE_T:
                        section.Area = b * t + (h - t) * s;
                        section.Perimeter = 2 * b + 2 * h;
                        break;
                    case ProfileItem.ProfileItemTypeEnum.PROFILE_L:
                        section.Area = t1 * (h + b - t1);
                        section.Perimeter = 2 * (h + b);
                        break;
                    case ProfileItem.ProfileItemTypeEnum.PROFILE_P:
                        section.Area = h * b - (h - 2 * t) * (b - 2 * t);
                        section.Perimeter = 2 * (h + b) + 2 * (h + b - 4 * t);
                        break;
                    case ProfileItem.ProfileItemTypeEnum.PROFILE_PD:
                        section.Area = Math.PI / 4 * (h * h - (h - 2 * t) * (h - 2 * t));
                        section.Perimeter = Math.PI * (2 * h - 2 * t);
                        break;
                }
            }
            else if (CatalogFiles.ParsePlate(profileString, out double thickness, out double width))
            {
                // "PL20*200" as a beam profile: 200 high, 20 wide.
                section.ReportType = "B";
                section.Height = width;
                section.Width = thickness;
                section.PlateThickness = thickness;
            }
            if (section.Area <= 0)
            {
                section.Area = section.Height * section.Width;
                section.Perimeter = 2 * (section.Height + section.Width);
            }
            return section;
        }
    }

    public class Beam : Part
    {
        public Beam()
        {
            StartPoint = new Point();
            EndPoint = new Point();
            StartPointOffset = new Offset();
            EndPointOffset = new Offset();
        }

        public Point StartPoint { get; set; }

        public Point EndPoint { get; set; }

        public Offset StartPointOffset { get; set; }

        public Offset EndPointOffset { get; set; }

        internal override void Read(XElement element)
        {
            base.Read(element);
            StartPoint = WorkPlaneHandler.Current.ToLocal(ModelStore.ParsePoint((string)element.Attribute("StartPoint")) ?? new Point());
            EndPoint = WorkPlaneHandler.Current.ToLocal(ModelStore.ParsePoint((string)element.Attribute("EndPoint")) ?? new Point());
            StartPointOffset = Child<Offset>(element, "StartPointOffset");
            EndPointOffset = Child<Offset>(element, "EndPointOffset");
        }

        /// <summary>
        /// Origin at the start point, X along the axis, Y square to it toward global Z (for an upright member
        /// X × global Y), Z = X × Y.
        /// </summary>
        internal override CoordinateSystem GlobalCoordinateSystem(XElement element)
        {
            Point start = ModelStore.ParsePoint((string)element.Attribute("StartPoint")) ?? new Point();
            Vector axisX = new Vector((ModelStore.ParsePoint((string)element.Attribute("EndPoint")) ?? new Point()) - start).GetNormal();
            var up = new Vector(0, 0, 1);
            Vector axisY = Math.Abs(axisX.Dot(up)) < 1 - Point.Epsilon ? new Vector(up - axisX.Scale(axisX.Dot(up))).GetNormal() : axisX.Cross(new Vector(0, 1, 0));
            return new CoordinateSystem(start, axisX, axisY);
        }

        /// <summary>
        /// The box from the start to the end point, each moved by its offset; the section rotated and placed
        /// about the axis by the position.
        /// </summary>
        internal override PartBody Body(XElement element)
        {
            CoordinateSystem system = GlobalCoordinateSystem(element);
            Vector x = system.AxisX, y = system.AxisY, z = x.Cross(y);
            Func<Offset, Point> shift = offset => x.Scale(offset.Dx) + y.Scale(offset.Dy) + z.Scale(offset.Dz);
            Point start = system.Origin + shift(Child<Offset>(element, "StartPointOffset"));
            Point end = (ModelStore.ParsePoint((string)element.Attribute("EndPoint")) ?? new Point()) + shift(Child<Offset>(element, "EndPointOffset"));
            ProfileSection section = ProfileSection.Of((string)element.Attribute("Profile"));
            Position position = Child<Position>(element, "Position");

            double angle = ((int)position.Rotation * 90 + position.RotationOffset) * Math.PI / 180;
            var corners = new[] { new[] { -1.0, -1.0 }, new[] { 1.0, -1.0 }, new[] { 1.0, 1.0 }, new[] { -1.0, 1.0 } }
                .Select(corner => new[] { corner[0] * section.Height / 2, corner[1] * section.Width / 2 })
                .Select(corner => new[] { corner[0] * Math.Cos(angle) - corner[1] * Math.Sin(angle), corner[0] * Math.Sin(angle) + corner[1] * Math.Cos(angle) })
                .ToList();
            double extentY = corners.Max(corner => Math.Abs(corner[0]));
            double extentZ = corners.Max(corner => Math.Abs(corner[1]));
            double centreY = position.DepthOffset + (position.Depth == Position.DepthEnum.FRONT ? extentY : position.Depth == Position.DepthEnum.BEHIND ? -extentY : 0);
            double centreZ = position.PlaneOffset + (position.Plane == Position.PlaneEnum.LEFT ? extentZ : position.Plane == Position.PlaneEnum.RIGHT ? -extentZ : 0);
            Func<Point, List<Point>> sectionAt = at => corners.Select(corner => at + y.Scale(corner[0] + centreY) + z.Scale(corner[1] + centreZ)).ToList();
            Point centre = y.Scale(centreY) + z.Scale(centreZ);
            return new PartBody
            {
                Sections = new List<List<Point>> { sectionAt(start), sectionAt(end) },
                CenterLine = new List<Point> { start + centre, end + centre },
                Section = section,
                Length = Distance.PointToPoint(start, end),
                Width = section.Width,
                Height = section.Height,
                SectionArea = section.Area,
                Perimeter = section.Perimeter
            };
        }
    }

    public class ContourPlate : Part
    {
        /// <summary>
        /// Origin at the first contour point, X along the first edge, Z the contour's normal (the contour runs
        /// counter-clockwise about it), Y = Z × X.
        /// </summary>
        internal override CoordinateSystem GlobalCoordinateSystem(XElement element)
        {
            List<Point> contour = Contour(element);
            Vector axisX = new Vector(contour[1] - contour[0]).GetNormal();
            return new CoordinateSystem(contour[0], axisX, Solid.NewellNormal(contour).GetNormal().Cross(axisX));
        }

        /// <summary>
        /// The contour swept through the plate thickness (from the profile "PL<t>") along the contour's normal:
        /// centred on the contour, in front of it or behind it by the position's Depth, moved by DepthOffset.
        /// Length and width are the contour's larger and smaller extents along X and Y, height the thickness.
        /// </summary>
        internal override PartBody Body(XElement element)
        {
            List<Point> contour = Contour(element);
            CoordinateSystem system = GlobalCoordinateSystem(element);
            Vector normal = system.AxisX.Cross(system.AxisY);
            ProfileSection section = ProfileSection.Of((string)element.Attribute("Profile"));
            Position position = Child<Position>(element, "Position");
            double thickness = section.PlateThickness;
            double low = position.DepthOffset + (position.Depth == Position.DepthEnum.FRONT ? 0 : position.Depth == Position.DepthEnum.BEHIND ? -thickness : -thickness / 2);

            double[] alongX = contour.Select(point => (point - system.Origin).Dot(system.AxisX)).ToArray();
            double[] alongY = contour.Select(point => (point - system.Origin).Dot(system.AxisY)).ToArray();
            double extentX = alongX.Max() - alongX.Min(), extentY = alongY.Max() - alongY.Min();
            Vector longer = extentX >= extentY ? system.AxisX : system.AxisY;
            Point middle = system.Origin + system.AxisX.Scale((alongX.Max() + alongX.Min()) / 2) + system.AxisY.Scale((alongY.Max() + alongY.Min()) / 2) + normal.Scale(low + thickness / 2);
            return new PartBody
            {
                Sections = new List<List<Point>> { contour.Select(point => point + normal.Scale(low)).ToList(), contour.Select(point => point + normal.Scale(low + thickness)).ToList() },
                CenterLine = new List<Point> { middle - longer.Scale(Math.Max(extentX, extentY) / 2), middle + longer.Scale(Math.Max(extentX, extentY) / 2) },
                Section = section,
                Length = Math.Max(extentX, extentY),
                Width = Math.Min(extentX, extentY),
                Height = thickness,
                SectionArea = Solid.NewellNormal(contour).Normalize() / 2,
                Perimeter = contour.Select((point, index) => Distance.PointToPoint(point, contour[(index + 1) % contour.Count])).Sum()
            };
        }

        private static List<Point> Contour(XElement element)
        {
            return element.Elements("ContourPoint").Select(ModelStore.ElementPoint).ToList();
        }
    }

    public class Assembly : ModelObject
    {
        private static readonly string[] SummedNames = { "WEIGHT", "VOLUME", "AREA" };

        public enum AssemblyTypeEnum
        {
            INPLACE,
            PRECAST,
            STEEL,
            TIMBER,
            UNKNOWN
        }

        public string Name { get; set; }

        public ModelObject GetMainPart()
        {
            XElement element = Element;
            return element == null ? null : ModelStore.Ids(element, "MainPart").Select(Create).FirstOrDefault();
        }

        public ArrayList GetSecondaries()
        {
            return Listed("SecondaryParts");
        }

        public ArrayList GetSubAssemblies()
        {
            return Listed("SubAssemblies");
        }

        /// <summary>
        /// The element's AssemblyType, else from the main part's material: steel gives STEEL, concrete PRECAST.
        /// </summary>
        public AssemblyTypeEnum GetAssemblyType()
        {
            XElement element = Element;
            if (element != null && element.Attribute("AssemblyType") != null)
            {
                return (AssemblyTypeEnum)Enum.Parse(typeof(AssemblyTypeEnum), (string)element.Attribute("AssemblyType"));
            }
            var mainPart = GetMainPart() as Part;
            XElement material = mainPart == null ? null : CatalogFiles.FindMaterial(mainPart.Material.MaterialString);
            switch (material == null ? null : (string)material.Attribute("Type"))
            {
                case "MATERIAL_STEEL":
                    return AssemblyTypeEnum.STEEL;
                case "MATERIAL_CONCRETE":
                    return AssemblyTypeEnum.PRECAST;
                default:
                    return AssemblyTypeEnum.UNKNOWN;
            }
        }

        /// <summary>
        /// WEIGHT, VOLUME and AREA: the sums over the parts of the assembly and its sub-assemblies.
        /// </summary>
        internal override object Derive(XElement element, string name)
        {
            if (!SummedNames.Contains(name))
            {
                return base.Derive(element, name);
            }
            var values = Parts(element).Select(part => ((Part)Create(part)).Derive(part, name)).OfType<double>().ToList();
            return values.Count == 0 ? null : (object)values.Sum();
        }

        private static IEnumerable<XElement> Parts(XElement element)
        {
            IEnumerable<XElement> own = ModelStore.Ids(element, "MainPart").Concat(ModelStore.Ids(element, "SecondaryParts")).Select(ModelStore.FindById);
            IEnumerable<XElement> nested = ModelStore.Ids(element, "SubAssemblies").Select(ModelStore.FindById).Where(sub => sub != null).SelectMany(Parts);
            return own.Where(part => part != null).Concat(nested);
        }

        private ArrayList Listed(string attributeName)
        {
            XElement element = Element;
            return element == null ? new ArrayList() : new ArrayList(ModelStore.Ids(element, attributeName).Select(Create).Where(modelObject => modelObject != null).ToArray());
        }
    }
}
