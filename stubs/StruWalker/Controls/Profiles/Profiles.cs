// Replacement for the viewer library's cross-section profiles (AC.Applications.StruWalker.Controls.Profiles):
// the I, U, T, L, rectangular and circular hollow sections the export describes from the profile catalogue.
namespace AC.Applications.StruWalker.Controls.Profiles
{
    /// <summary>
    /// A named cross-section; the subclasses hold its dimensions (mm).
    /// </summary>
    public abstract class Profile
    {
        /// <summary>
        /// The kind of cross-section.
        /// </summary>
        public enum ShapeEnum
        {
            IShapeProfile,
            UShapeProfile,
            TShapeProfile,
            LShapeProfile,
            RectangularSection,
            CircularTube,
        }

        /// <summary>
        /// Creates a profile named <paramref name="name"/>.
        /// </summary>
        protected Profile(string name)
        {
            Name = name;
        }

        internal string Name { get; private set; }

        /// <summary>
        /// The kind of cross-section.
        /// </summary>
        public abstract ShapeEnum Shape { get; }
    }

    /// <summary>
    /// An I section.
    /// </summary>
    public class IProfile : Profile
    {
        /// <summary>
        /// Creates an I section named <paramref name="name"/>.
        /// </summary>
        public IProfile(string name)
            : base(name)
        {
        }

        /// <summary>
        /// IShapeProfile.
        /// </summary>
        public override ShapeEnum Shape
        {
            get { return ShapeEnum.IShapeProfile; }
        }

        /// <summary>Flange width.</summary>
        public double Width { get; set; }

        /// <summary>Overall depth.</summary>
        public double Depth { get; set; }

        /// <summary>Web thickness.</summary>
        public double WebThickness { get; set; }

        /// <summary>Flange thickness.</summary>
        public double FlangeThickness { get; set; }

        /// <summary>Root (fillet) radius between web and flange.</summary>
        public double FilletRadius { get; set; }

        /// <summary>Radius of the flange edges.</summary>
        public double FlangeEdgeRadius { get; set; }

        /// <summary>Slope of the inner flange faces.</summary>
        public double FlangeSlope { get; set; }
    }

    /// <summary>
    /// A U (channel) section.
    /// </summary>
    public class UProfile : Profile
    {
        /// <summary>
        /// Creates a U section named <paramref name="name"/>.
        /// </summary>
        public UProfile(string name)
            : base(name)
        {
        }

        /// <summary>
        /// UShapeProfile.
        /// </summary>
        public override ShapeEnum Shape
        {
            get { return ShapeEnum.UShapeProfile; }
        }

        /// <summary>Flange width.</summary>
        public double FlangeWidth { get; set; }

        /// <summary>Overall depth.</summary>
        public double Depth { get; set; }

        /// <summary>Web thickness.</summary>
        public double WebThickness { get; set; }

        /// <summary>Flange thickness.</summary>
        public double FlangeThickness { get; set; }

        /// <summary>Root (fillet) radius.</summary>
        public double FilletRadius { get; set; }

        /// <summary>Radius of the flange edges.</summary>
        public double EdgeRadius { get; set; }

        /// <summary>Slope of the inner flange faces.</summary>
        public double FlangeSlope { get; set; }
    }

    /// <summary>
    /// A T section.
    /// </summary>
    public class TProfile : Profile
    {
        /// <summary>
        /// Creates a T section named <paramref name="name"/>.
        /// </summary>
        public TProfile(string name)
            : base(name)
        {
        }

        /// <summary>
        /// TShapeProfile.
        /// </summary>
        public override ShapeEnum Shape
        {
            get { return ShapeEnum.TShapeProfile; }
        }

        /// <summary>Overall depth.</summary>
        public double Depth { get; set; }

        /// <summary>Flange width.</summary>
        public double FlangeWidth { get; set; }

        /// <summary>Web thickness.</summary>
        public double WebThickness { get; set; }

        /// <summary>Flange thickness.</summary>
        public double FlangeThickness { get; set; }

        /// <summary>Root (fillet) radius.</summary>
        public double FilletRadius { get; set; }

        /// <summary>Radius of the flange edges.</summary>
        public double FlangeEdgeRadius { get; set; }

        /// <summary>Slope of the inner flange faces.</summary>
        public double FlangeSlope { get; set; }
    }

    /// <summary>
    /// An L (angle) section.
    /// </summary>
    public class LProfile : Profile
    {
        /// <summary>
        /// Creates an L section named <paramref name="name"/>.
        /// </summary>
        public LProfile(string name)
            : base(name)
        {
        }

        /// <summary>
        /// LShapeProfile.
        /// </summary>
        public override ShapeEnum Shape
        {
            get { return ShapeEnum.LShapeProfile; }
        }

        /// <summary>Length of the first leg.</summary>
        public double Depth { get; set; }

        /// <summary>Length of the second leg.</summary>
        public double Width { get; set; }

        /// <summary>Leg thickness.</summary>
        public double Thickness { get; set; }

        /// <summary>Root (fillet) radius.</summary>
        public double FilletRadius { get; set; }

        /// <summary>Radius of the leg ends.</summary>
        public double EdgeRadius { get; set; }
    }

    /// <summary>
    /// A rectangular hollow section.
    /// </summary>
    public class RHSProfile : Profile
    {
        /// <summary>
        /// Creates a rectangular hollow section named <paramref name="name"/>.
        /// </summary>
        public RHSProfile(string name)
            : base(name)
        {
        }

        /// <summary>
        /// RectangularSection.
        /// </summary>
        public override ShapeEnum Shape
        {
            get { return ShapeEnum.RectangularSection; }
        }

        /// <summary>Outer height.</summary>
        public double Height { get; set; }

        /// <summary>Outer width.</summary>
        public double Width { get; set; }

        /// <summary>Wall thickness.</summary>
        public double Thickness { get; set; }

        /// <summary>Outer corner radius.</summary>
        public double OuterFilletRadius { get; set; }

        /// <summary>Inner corner radius.</summary>
        public double InnerFilletRadius { get; set; }
    }

    /// <summary>
    /// A circular hollow section.
    /// </summary>
    public class CHSProfile : Profile
    {
        /// <summary>
        /// Creates a circular hollow section named <paramref name="name"/>.
        /// </summary>
        public CHSProfile(string name)
            : base(name)
        {
        }

        /// <summary>
        /// CircularTube.
        /// </summary>
        public override ShapeEnum Shape
        {
            get { return ShapeEnum.CircularTube; }
        }

        /// <summary>Outer radius.</summary>
        public double OuterRadius { get; set; }

        /// <summary>Wall thickness.</summary>
        public double Thickness { get; set; }
    }
}
