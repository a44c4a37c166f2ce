using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Tekla.Structures.Model;

namespace BIMReview
{
    /// <summary>
    /// Per-export cache of the holes that bolt groups cut through parts (keyed by part GUID), of the
    /// complex bolt groups, and of the screw database (screwdb.db of the model folder) that gives bolt
    /// types and head, washer and nut dimensions.
    /// </summary>
    internal class BoltHoleManager
    {
        private readonly Dictionary<Guid, HoleGroupCollection> mHoleGroupCollections = new Dictionary<Guid, HoleGroupCollection>();
        private readonly List<BoltItem> mBolts = new List<BoltItem>();
        private readonly List<NutItem> mNuts = new List<NutItem>();
        private readonly List<StudItem> mStuds = new List<StudItem>();
        private readonly List<WasherItem> mWashers = new List<WasherItem>();

        internal BoltHoleManager(Model teklaModel)
        {
            ComplexBoltGroups = new Dictionary<Guid, ComplexBoltGroup>();
            string screwDatabase = Path.Combine(teklaModel.GetInfo().ModelPath, "screwdb.db");
            if (File.Exists(screwDatabase))
            {
                ScrewItem.ReadScrewDBFile(screwDatabase, mBolts, mNuts, mStuds, mWashers);
            }
        }

        internal Dictionary<Guid, ComplexBoltGroup> ComplexBoltGroups { get; private set; }

        /// <summary>
        /// Finds the holes of every bolt group of the part in its solid, drops the holes that a hole
        /// of another group contains, and keeps the result for the part. A part is worked out once:
        /// later calls (the export meets a part again through its bolts and welds) give the kept
        /// result, so the complex bolt groups get each part's holes once.
        /// </summary>
        internal HoleGroupCollection CalculateHoles(Part part, Solid solid)
        {
            HoleGroupCollection holeGroupCollection;
            if (!mHoleGroupCollections.TryGetValue(part.Identifier.GUID, out holeGroupCollection))
            {
                holeGroupCollection = new HoleGroupCollection(part, solid, this);
                holeGroupCollection.EliminateHoles();
                mHoleGroupCollections[part.Identifier.GUID] = holeGroupCollection;
            }
            return holeGroupCollection;
        }

        internal HoleGroupCollection GetHoleGroupCollection(Guid partGuid)
        {
            return mHoleGroupCollections[partGuid];
        }

        /// <summary>
        /// The holes one bolt group cuts through one part, or null when it cuts none there.
        /// </summary>
        internal HoleCollection GetHoleCollection(Guid partGuid, Guid boltGroupGuid)
        {
            HoleGroupCollection holeGroupCollection;
            HoleCollection holeCollection = null;
            if (mHoleGroupCollections.TryGetValue(partGuid, out holeGroupCollection))
            {
                holeGroupCollection.HoleCollections.TryGetValue(boltGroupGuid, out holeCollection);
            }
            return holeCollection;
        }

        /// <summary>
        /// Once every part's holes are known, orders the layers of each complex bolt group (slots,
        /// oversize and countersunk holes).
        /// </summary>
        internal void ResolveComplexHoles()
        {
            foreach (ComplexBoltGroup complexBoltGroup in ComplexBoltGroups.Values)
            {
                complexBoltGroup.ResolveHoles();
            }
        }

        /// <summary>
        /// The kind of the bolt standard in the screw database; Unknown when it is not there.
        /// </summary>
        internal ScrewItemType GetBoltType(string boltStandard)
        {
            BoltItem bolt = mBolts.FirstOrDefault(item => item.Standard == boltStandard);
            if (bolt != null)
            {
                return bolt.Type;
            }
            return mStuds.Any(item => item.Standard == boltStandard) ? ScrewItemType.Stud : ScrewItemType.Unknown;
        }

        /// <summary>
        /// The hexagon head's thickness and size across flats (the span size).
        /// </summary>
        internal void GetXOXBoltHeadParameters(string boltStandard, double boltDiameter, out double headThickness, out double headSize)
        {
            BoltItem bolt = FindBolt(boltStandard, boltDiameter);
            headThickness = bolt == null ? 0.0 : bolt.TopThick;
            headSize = bolt == null ? 0.0 : bolt.SpanSize;
        }

        internal void GetCSKBoltHeadParameters(string boltStandard, double boltDiameter, out double headSize)
        {
            BoltItem bolt = FindBolt(boltStandard, boltDiameter);
            headSize = bolt == null ? 0.0 : bolt.TopDiam;
        }

        internal void GetCupHeadParameters(string boltStandard, double boltDiameter, out double headThickness, out double headSize)
        {
            BoltItem bolt = FindBolt(boltStandard, boltDiameter);
            headThickness = bolt == null ? 0.0 : bolt.TopThick;
            headSize = bolt == null ? 0.0 : bolt.TopDiam;
        }

        internal void GetWasherParameters(string washerName, double boltDiameter, out double thickness, out double outerDiameter, out double innerDiameter)
        {
            WasherItem washer = mWashers.FirstOrDefault(item => item.Name == washerName && SameDiameter(item, boltDiameter));
            thickness = washer == null ? 0.0 : washer.RealThick;
            outerDiameter = washer == null ? 0.0 : washer.OuterDiam;
            innerDiameter = washer == null ? 0.0 : washer.InnerDiam;
        }

        internal void GetNutParameters(string nutName, double boltDiameter, out double thickness, out double cornerToCornerSize, out double cornerToSideSize)
        {
            NutItem nut = mNuts.FirstOrDefault(item => item.Name == nutName && SameDiameter(item, boltDiameter));
            thickness = nut == null ? 0.0 : nut.RealThick;
            cornerToCornerSize = nut == null ? 0.0 : nut.TopDiam;
            cornerToSideSize = nut == null ? 0.0 : nut.SpanSize;
        }

        /// <summary>
        /// The bolt of the standard and diameter, else the stud as a bolt: its head, of the stud's
        /// top diameter, is given as the head's size across flats too.
        /// </summary>
        private BoltItem FindBolt(string boltStandard, double boltDiameter)
        {
            BoltItem bolt = mBolts.FirstOrDefault(item => item.Standard == boltStandard && SameDiameter(item, boltDiameter));
            return bolt ?? mStuds.Where(item => item.Standard == boltStandard && SameDiameter(item, boltDiameter))
                .Select(item => new BoltItem(item.Name, item.Standard, item.Diameter, item.Length, item.Weight) { TopThick = item.TopThick, TopDiam = item.TopDiam, SpanSize = item.TopDiam, Type = ScrewItemType.Stud })
                .FirstOrDefault();
        }

        private static bool SameDiameter(ScrewItem item, double diameter)
        {
            return Math.Abs(item.Diameter - diameter) < 0.01;
        }
    }
}
