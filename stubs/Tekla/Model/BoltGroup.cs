// Stand-in for the Tekla Structures Open API: bolt groups, stored plainly in the model file:
//   <BoltXYList ID GUID BoltStandard BoltSize BoltType Tolerance CutLength Bolt Washer1..3 Nut1..2 Hole1..5
//       SlottedHoleX SlottedHoleY HoleType RotateSlots Origin="x y z" AxisX="x y z" AxisY="x y z"
//       PartToBoltTo="id" PartToBeBolted="id" OtherPartsToBolt="id ...">
//     <BoltPosition X Y/>   (a bolt's place in the group's coordinate system; the bolts run along its Z axis)
// The report properties of the bolt, washers and nuts are derived from the bolt catalogue (Catalogs/ScrewCatalog).
using System;
using System.Collections;
using System.Linq;
using System.Xml.Linq;
using Tekla.Structures.Catalogs;

namespace Tekla.Structures.Model
{
    public abstract class BoltGroup : ModelObject
    {
        public enum BoltTypeEnum
        {
            BOLT_TYPE_SITE,
            BOLT_TYPE_WORKSHOP
        }

        public enum BoltHoleTypeEnum
        {
            HOLE_TYPE_OVERSIZED,
            HOLE_TYPE_SLOTTED
        }

        public enum BoltRotateSlotsEnum
        {
            ROTATE_SLOTS_ODD,
            ROTATE_SLOTS_EVEN,
            ROTATE_SLOTS_PARALLEL
        }

        protected BoltGroup()
        {
            Bolt = true;
            BoltPositions = new ArrayList();
            OtherPartsToBolt = new ArrayList();
        }

        /// <summary>
        /// False for a group of holes only.
        /// </summary>
        public bool Bolt { get; set; }

        public double BoltSize { get; set; }

        public string BoltStandard { get; set; }

        public BoltTypeEnum BoltType { get; set; }

        public double CutLength { get; set; }

        public double Tolerance { get; set; }

        public bool Hole1 { get; set; }

        public bool Hole2 { get; set; }

        public bool Hole3 { get; set; }

        public bool Hole4 { get; set; }

        public bool Hole5 { get; set; }

        public double SlottedHoleX { get; set; }

        public double SlottedHoleY { get; set; }

        public BoltHoleTypeEnum HoleType { get; set; }

        public BoltRotateSlotsEnum RotateSlots { get; set; }

        public bool Washer1 { get; set; }

        public bool Washer2 { get; set; }

        public bool Washer3 { get; set; }

        public bool Nut1 { get; set; }

        public bool Nut2 { get; set; }

        /// <summary>
        /// The bolts' points in the current plane.
        /// </summary>
        public ArrayList BoltPositions { get; private set; }

        public Part PartToBeBolted { get; private set; }

        public Part PartToBoltTo { get; private set; }

        /// <summary>
        /// The bolted parts besides the part to bolt to and the part to be bolted.
        /// </summary>
        public ArrayList OtherPartsToBolt { get; private set; }

        /// <summary>
        /// The same parts as <see cref="OtherPartsToBolt"/>, in a new list.
        /// </summary>
        public ArrayList GetOtherPartsToBolt()
        {
            return new ArrayList(OtherPartsToBolt);
        }

        internal override void Read(XElement element)
        {
            base.Read(element);
            var plane = new TransformationPlane(GlobalCoordinateSystem(element));
            BoltPositions = new ArrayList(element.Elements("BoltPosition")
                .Select(position => WorkPlaneHandler.Current.ToLocal(plane.ToGlobal(ModelStore.ElementPoint(position)))).ToArray());
            PartToBeBolted = ModelStore.Ids(element, "PartToBeBolted").Select(Create).FirstOrDefault() as Part;
            PartToBoltTo = ModelStore.Ids(element, "PartToBoltTo").Select(Create).FirstOrDefault() as Part;
            OtherPartsToBolt = new ArrayList(ModelStore.Ids(element, "OtherPartsToBolt").Select(Create).OfType<Part>().ToArray());
        }

        /// <summary>
        /// DIAMETER is the bolt size, HOLE.DIAMETER the bolt size plus the tolerance, NAME and BOLT_STANDARD
        /// the standard. From the bolt catalogue (the records of the standard and size): BOLT_TYPE1 and LENGTH
        /// of the bolt; WEIGHT, the weight of the bolt with the group's washers and nuts times the bolt count;
        /// TYPE (the standard the item comes from; empty when there is none), NAME, WEIGHT, DIAMETER
        /// and INNER_DIAMETER of the group's washers (WASHER.*) and nuts (NUT.*), and of those in the second and
        /// third place (WASHER2.*, WASHER3.*, NUT2.*) when the group has one there.
        /// </summary>
        internal override object Derive(XElement element, string name)
        {
            switch (name)
            {
                case "DIAMETER":
                    return BoltSize;
                case "HOLE.DIAMETER":
                    return BoltSize + Tolerance;
                case "NAME":
                case "BOLT_STANDARD":
                    return BoltStandard;
            }
            ScrewRecord bolt = ScrewCatalog.Find(BoltStandard, BoltSize, code => code < ScrewRecord.NutCode);
            if (name == "BOLT_TYPE1" || name == "LENGTH")
            {
                return name == "LENGTH" ? (bolt == null ? null : (object)bolt.Length) : bolt == null ? BoltStandard : bolt.Name;
            }
            if (name == "WEIGHT")
            {
                ScrewRecord washerRecord = ScrewCatalog.Find(BoltStandard, BoltSize, code => code == ScrewRecord.WasherCode);
                ScrewRecord nutRecord = ScrewCatalog.Find(BoltStandard, BoltSize, code => code == ScrewRecord.NutCode);
                double weight = (bolt == null ? 0 : bolt.Weight)
                    + (washerRecord == null ? 0 : washerRecord.Weight * new[] { Washer1, Washer2, Washer3 }.Count(flag => flag))
                    + (nutRecord == null ? 0 : nutRecord.Weight * new[] { Nut1, Nut2 }.Count(flag => flag));
                return weight * BoltPositions.Count;
            }
            string[] parts = name.Split('.');
            bool[] flags = { Washer1, Washer2, Washer3, Nut1, Nut2 };
            int place = Array.IndexOf(new[] { "WASHER", "WASHER2", "WASHER3", "NUT", "NUT2" }, parts[0]);
            if (place < 0 || parts.Length != 2)
            {
                return base.Derive(element, name);
            }
            bool washer = place < 3;
            ScrewRecord item = ScrewCatalog.Find(BoltStandard, BoltSize, code => code == (washer ? ScrewRecord.WasherCode : ScrewRecord.NutCode));
            bool present = item != null && (place == 0 ? Washer1 || Washer2 || Washer3 : place == 3 ? Nut1 || Nut2 : flags[place]);
            switch (parts[1])
            {
                case "TYPE":
                    return present ? item.Standard : string.Empty;
                case "NAME":
                    return present ? item.Name : null;
                case "WEIGHT":
                    return present ? (object)item.Weight : null;
                case "DIAMETER":
                    return present ? (object)item.Diameter : null;
                case "INNER_DIAMETER":
                    return present ? (object)item.InnerDiameter : null;
                default:
                    return base.Derive(element, name);
            }
        }
    }

    /// <summary>
    /// A bolt group whose bolts are listed one by one.
    /// </summary>
    public class BoltXYList : BoltGroup
    {
    }
}
