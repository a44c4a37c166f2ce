using System.Collections;

namespace BIMReview
{
    /// <summary>
    /// Names of the Tekla report and user properties that the plug-ins read and write, and the
    /// lists of names asked for at once with Get{String,Double,Integer}ReportProperties. The
    /// lists come after the names, since static fields are set in the order they are written.
    /// </summary>
    public static class TeklaAttributes
    {
        /// <summary>
        /// The camber of a part.
        /// </summary>
        internal static readonly string CamberReportKey = "CAMBER";

        // User properties.
        internal static readonly string PrelimMarkUserPropertyKey = "PRELIM_MARK";
        /// <summary>
        /// Neither user property is in any list below, so the batched report reads never return
        /// them.
        /// </summary>
        internal static readonly string PrelimAssemblyMarkUserPropertyKey = "ASSEMBLY_PRELIM_MARK";

        // Marks and names (string).
        internal static readonly string AssemblyPositionReportKey = "ASSEMBLY_POS";
        /// <summary>
        /// Only the part string list asks for PART_POS. ASSEMBLY_POS is asked for by the part,
        /// assembly and bolt lists and by every washer and nut slot list.
        /// </summary>
        internal static readonly string PartPositionReportKey = "PART_POS";
        internal static readonly string RebarPositionReportKey = "REBAR_POS";
        internal static readonly string ProfilePropertyKey = "PROFILE";
        internal static readonly string ProfileType = "PROFILE_TYPE";
        internal static readonly string NamePropertyKey = "NAME";
        internal static readonly string FinishPropertyKey = "FINISH";
        internal static readonly string LotNameReportKey = "LOT_NAME";
        internal static readonly string DrawingRevisionReportKey = "DRAWING.REVISION.MARK";

        // Sizes, weights and centre of gravity (double; millimetres, kilograms).
        internal static readonly string LengthReportKey = "LENGTH";
        internal static readonly string GrossLengthReportKey = "LENGTH_GROSS";
        internal static readonly string WidthReportKey = "WIDTH";
        internal static readonly string HeightReportKey = "HEIGHT";
        internal static readonly string RadiusReportKey = "RADIUS";
        internal static readonly string AreaReportKey = "AREA";
        internal static readonly string VolumeReportKey = "VOLUME";
        internal static readonly string WeightReportKey = "WEIGHT";
        internal static readonly string NetWeightReportKey = "WEIGHT_NET";
        internal static readonly string GrossWeightReportKey = "WEIGHT_GROSS";
        internal static readonly string CogXReportKey = "COG_X";
        internal static readonly string CogYReportKey = "COG_Y";
        internal static readonly string CogZReportKey = "COG_Z";
        /// <summary>
        /// The two densities are in the part double list only, not the assembly one.
        /// </summary>
        internal static readonly string PlateDensity = "MATERIAL.PLATE_DENSITY";
        internal static readonly string ProfileDensity = "MATERIAL.PROFILE_DENSITY";

        // Integers; the drawing dates are seconds since 1 January 1970.
        internal static readonly string IsPolyBeamPropertyKey = "IS_POLYBEAM";
        internal static readonly string LotNumberReportKey = "LOT_NUMBER";
        internal static readonly string DrawingRevisionNumberReportKey = "DRAWING.REVISION.NUMBER";
        /// <summary>
        /// For example, a value of 86400 is one day after that start.
        /// </summary>
        internal static readonly string DrawingRevisionDateReportKey = "DRAWING.REVISION.DATE";
        internal static readonly string DrawingCreateDateReportKey = "DRAWING.DATE_CREATE";
        internal static readonly string DrawingModifyDateReportKey = "DRAWING.DATE_MODIFY";
        internal static readonly string DrawingIssueDateReportKey = "DRAWING.DATE_ISSUE";

        // Bolt groups: the bolt, its washers (up to three) and nuts (up to two).
        internal static readonly string BoltStandardReportKey = "BOLT_STANDARD";
        /// <summary>
        /// Only the washer and nut slot lists ask for BOLT_TYPE1. The bolt set list matches on the
        /// standard and the washer and nut types alone.
        /// </summary>
        internal static readonly string BoltTypeOneReportKey = "BOLT_TYPE1";
        internal static readonly string WasherTypeReportKey = "WASHER.TYPE";
        internal static readonly string WasherTwoTypeReportKey = "WASHER2.TYPE";
        internal static readonly string WasherThreeTypeReportKey = "WASHER3.TYPE";
        internal static readonly string WasherNameReportKey = "WASHER.NAME";
        internal static readonly string WasherTwoNameReportKey = "WASHER2.NAME";
        internal static readonly string WasherThreeNameReportKey = "WASHER3.NAME";
        internal static readonly string WasherWeightReportKey = "WASHER.WEIGHT";
        internal static readonly string WasherDiameterReportKey = "WASHER.DIAMETER";
        internal static readonly string WasherInnerDiameterReportKey = "WASHER.INNER_DIAMETER";
        internal static readonly string NutTypeReportKey = "NUT.TYPE";
        internal static readonly string NutTwoTypeReportKey = "NUT2.TYPE";
        internal static readonly string NutNameReportKey = "NUT.NAME";
        internal static readonly string NutTwoNameReportKey = "NUT2.NAME";
        internal static readonly string NutWeightReportKey = "NUT.WEIGHT";
        internal static readonly string NutDiameterReportKey = "NUT.DIAMETER";
        internal static readonly string NutInnerDiameterReportKey = "NUT.INNER_DIAMETER";

        // Welds.
        internal static readonly string WeldLength1 = "LENGTH_ABOVE";
        internal static readonly string WeldLength2 = "LENGTH_BELOW";
        internal static readonly string WeldErrorList = "WELD_ERROR_LIST";

        /// <summary>
        /// readonly fixes only the field, and the ArrayList itself can still be changed. An item
        /// that any caller adds or removes stays for every later read in the process. Each list
        /// holds keys of a single value type, matching the typed call it is passed to.
        /// </summary>
        internal static readonly ArrayList PartStringReportProperties = new ArrayList
        {
            AssemblyPositionReportKey, PartPositionReportKey, ProfilePropertyKey, ProfileType, LotNameReportKey,
            DrawingRevisionReportKey
        };

        internal static readonly ArrayList PartDoubleReportProperties = new ArrayList
        {
            LengthReportKey, GrossLengthReportKey, WidthReportKey, HeightReportKey, RadiusReportKey, AreaReportKey,
            VolumeReportKey, WeightReportKey, NetWeightReportKey, GrossWeightReportKey, CogXReportKey, CogYReportKey,
            CogZReportKey, PlateDensity, ProfileDensity
        };

        /// <summary>
        /// IS_POLYBEAM is read as an integer, not a boolean.
        /// </summary>
        internal static readonly ArrayList PartIntegerReportProperties = new ArrayList
        {
            IsPolyBeamPropertyKey, LotNumberReportKey, DrawingRevisionNumberReportKey, DrawingRevisionDateReportKey,
            DrawingCreateDateReportKey, DrawingModifyDateReportKey, DrawingIssueDateReportKey
        };

        /// <summary>
        /// Unlike the part string list, this one has no part mark or profile keys.
        /// </summary>
        internal static readonly ArrayList AssemblyStringReportProperties = new ArrayList
        {
            AssemblyPositionReportKey, LotNameReportKey, DrawingRevisionReportKey
        };

        /// <summary>
        /// This is the part double list without WEIGHT_NET and the two material densities.
        /// </summary>
        internal static readonly ArrayList AssemblyDoubleReportProperties = new ArrayList
        {
            LengthReportKey, GrossLengthReportKey, WidthReportKey, HeightReportKey, RadiusReportKey, AreaReportKey,
            VolumeReportKey, WeightReportKey, GrossWeightReportKey, CogXReportKey, CogYReportKey, CogZReportKey
        };

        /// <summary>
        /// This is the part integer list without IS_POLYBEAM.
        /// </summary>
        internal static readonly ArrayList AssemblyIntegerReportProperties = new ArrayList
        {
            LotNumberReportKey, DrawingRevisionNumberReportKey, DrawingRevisionDateReportKey,
            DrawingCreateDateReportKey, DrawingModifyDateReportKey, DrawingIssueDateReportKey
        };

        /// <summary>Reinforcement reads its numbers with the part lists and its marks with this one.</summary>
        internal static readonly ArrayList RebarStringReportProperties = new ArrayList
        {
            RebarPositionReportKey, LotNameReportKey
        };

        /// <summary>
        /// Only this list asks for NAME and FINISH, so parts and assemblies never read them.
        /// </summary>
        internal static readonly ArrayList BoltStringReportProperties = new ArrayList
        {
            AssemblyPositionReportKey, NamePropertyKey, FinishPropertyKey, LotNameReportKey
        };

        /// <summary>
        /// A bolt group's length and weight reuse the part keys LENGTH, LENGTH_GROSS and WEIGHT.
        /// </summary>
        internal static readonly ArrayList BoltDoubleReportProperties = new ArrayList
        {
            LengthReportKey, GrossLengthReportKey, WeightReportKey
        };

        /// <summary>
        /// A bolt group asks only for its lot number, with no drawing revision or date keys.
        /// </summary>
        internal static readonly ArrayList BoltIntegerReportProperties = new ArrayList
        {
            LotNumberReportKey
        };

        /// <summary>What a bolt group is matched against the defined bolt sets with.</summary>
        internal static readonly ArrayList BoltSetStringReportProperties = new ArrayList
        {
            BoltStandardReportKey, WasherTypeReportKey, WasherTwoTypeReportKey, WasherThreeTypeReportKey,
            NutTypeReportKey, NutTwoTypeReportKey
        };

        // One string list per washer and nut slot, each naming only that slot's type and name, so
        // that the first of the type and name keys the export finds is the slot's own. The bolt
        // standard and type are always read, so every slot list holds them.
        internal static readonly ArrayList WasherStringReportProperties = new ArrayList
        {
            BoltStandardReportKey, BoltTypeOneReportKey, WasherTypeReportKey, WasherNameReportKey, AssemblyPositionReportKey
        };

        /// <summary>
        /// This has the same five-entry shape as the first washer list: standard, bolt type, this
        /// slot's type, this slot's name, then assembly position.
        /// </summary>
        internal static readonly ArrayList WasherTwoStringReportProperties = new ArrayList
        {
            BoltStandardReportKey, BoltTypeOneReportKey, WasherTwoTypeReportKey, WasherTwoNameReportKey, AssemblyPositionReportKey
        };

        /// <summary>
        /// This is the third and last washer slot, since the washer keys stop at WASHER3.
        /// </summary>
        internal static readonly ArrayList WasherThreeStringReportProperties = new ArrayList
        {
            BoltStandardReportKey, BoltTypeOneReportKey, WasherThreeTypeReportKey, WasherThreeNameReportKey, AssemblyPositionReportKey
        };

        /// <summary>
        /// Washers have a single double list, and it names only the WASHER. keys. No WASHER2 or
        /// WASHER3 weight or diameter keys are defined.
        /// </summary>
        internal static readonly ArrayList WasherDoubleReportProperties = new ArrayList
        {
            WasherWeightReportKey, WasherDiameterReportKey, WasherInnerDiameterReportKey
        };

        /// <summary>
        /// Only two nut slots exist, so there is no NUT3 list.
        /// </summary>
        internal static readonly ArrayList NutStringReportProperties = new ArrayList
        {
            BoltStandardReportKey, BoltTypeOneReportKey, NutTypeReportKey, NutNameReportKey, AssemblyPositionReportKey
        };

        internal static readonly ArrayList NutTwoStringReportProperties = new ArrayList
        {
            BoltStandardReportKey, BoltTypeOneReportKey, NutTwoTypeReportKey, NutTwoNameReportKey, AssemblyPositionReportKey
        };

        /// <summary>
        /// As with washers, nuts have a single double list naming only the NUT. keys.
        /// </summary>
        internal static readonly ArrayList NutDoubleReportProperties = new ArrayList
        {
            NutWeightReportKey, NutDiameterReportKey, NutInnerDiameterReportKey
        };

        /// <summary>
        /// The lengths above and below are separate keys and come back as two separate values.
        /// </summary>
        internal static readonly ArrayList WeldDoubleReportProperties = new ArrayList
        {
            WeldLength1, WeldLength2
        };

        /// <summary>
        /// This is a one-key list, kept as an ArrayList because the batched string read takes a
        /// list.
        /// </summary>
        internal static readonly ArrayList WeldStringReportProperties = new ArrayList
        {
            WeldErrorList
        };
    }
}
