// Replacement for the viewer library's welding data (AC.Applications.StruWalker.Controls.Welding): the input
// a weld is created from.
using AC.Shared.Utility;

namespace AC.Applications.StruWalker.Controls.Welding
{
    /// <summary>
    /// The marking data of a weld: common values and one WeldSideData for each side (Above, Below).
    /// </summary>
    public class WeldInputData
    {
        /// <summary>
        /// The sides the weld data applies to.
        /// </summary>
        public enum SidesEnum
        {
            Both,
        }

        /// <summary>
        /// The data of one side of a weld.
        /// </summary>
        public class WeldSideData
        {
            internal WeldSideData()
            {
            }

            /// <summary>The weld type on this side (NONE for no weld).</summary>
            public Weld.WeldTypeEnum WeldType { get; set; }

            /// <summary>The weld size.</summary>
            public Length Size { get; set; }

            /// <summary>The groove angle in degrees.</summary>
            public double GrooveAngle { get; set; }

            /// <summary>The surface contour.</summary>
            public Weld.WeldContourEnum Contour { get; set; }

            /// <summary>The effective throat.</summary>
            public Length EffectiveThroat { get; set; }

            /// <summary>Whether Size is the leg length or the throat thickness.</summary>
            public Weld.WeldSizeDefinitionEnum SizeDefinition { get; set; }

            /// <summary>The welding process.</summary>
            public Weld.WeldProcessEnum WeldProcess { get; set; }

            /// <summary>True for an intermittent (stitch) weld.</summary>
            public bool Stitch { get; set; }

            /// <summary>The length of each stitch.</summary>
            public Length StitchLength { get; set; }

            /// <summary>The pitch (centre distance) of the stitches.</summary>
            public Length StitchPitch { get; set; }

            /// <summary>The offset of the stitches against the other side.</summary>
            public Length StitchOffset { get; set; }
        }

        /// <summary>
        /// Creates the data with empty Above and Below sides.
        /// </summary>
        public WeldInputData()
        {
            Above = new WeldSideData();
            Below = new WeldSideData();
        }

        /// <summary>True for a weld all around.</summary>
        public bool Around { get; set; }

        /// <summary>The sides the data applies to.</summary>
        public SidesEnum Sides { get; set; }

        /// <summary>The reference (tail) text.</summary>
        public string ReferenceText { get; set; }

        /// <summary>The weld standard name.</summary>
        public string Standard { get; set; }

        /// <summary>The electrode classification.</summary>
        public Weld.WeldElectrodeClassificationEnum ElectrodeClassification { get; set; }

        /// <summary>The electrode coefficient.</summary>
        public double ElectrodeCoefficient { get; set; }

        /// <summary>The electrode strength.</summary>
        public double ElectrodeStrength { get; set; }

        /// <summary>The non-destructive testing required.</summary>
        public Weld.WeldNDTInspectionEnum NDTInspection { get; set; }

        /// <summary>True for a shop weld, false for a site weld.</summary>
        public bool ShopWeld { get; set; }

        /// <summary>The data of the upper side.</summary>
        public WeldSideData Above { get; private set; }

        /// <summary>The data of the lower side.</summary>
        public WeldSideData Below { get; private set; }

        /// <summary>The surface finish.</summary>
        public Weld.WeldFinishEnum Finish { get; set; }

        /// <summary>The root face.</summary>
        public Length RootFace { get; set; }

        /// <summary>The root opening.</summary>
        public Length RootOpening { get; set; }
    }
}
