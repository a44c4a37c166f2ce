using Tekla.Structures.Model;
using System;
using Tekla.Structures.Geometry3d;
using System.Collections.Generic;
using System.Linq;

namespace BIMReview
{
    /// <summary>  
    /// Bolt geometry for oversized radius, slotted holes and countersunk holes.
    /// 
    /// We are interested only in visually identifying:
    /// 1) oversized radius
    /// 2) slotted holes
    /// 3) countersunk holes
    /// Attempt to find these conditions
    /// </summary>
    class ComplexBoltGroup
    {
        /// <summary>  
        /// Lists of holes to create as solid(boltsize + tol). 
        /// Can cover oversize and slotted holes.
        /// </summary>
        internal List<HoleCollection> HoleCollectionList { get; set; }

        /// <summary>
        /// BoltGroup's defined holes.
        /// </summary>
        internal bool[] Hole { get; set; }

        /// <summary>
        /// Oversize hole radius.
        /// </summary>
        internal double? OversizeRadius { get; set; }

        /// <summary>  
        /// BoltGroup's Countersunk member data value.
        /// </summary>
        internal bool Countersunk { get; set; }

        /// <summary>  
        /// Slotted hole to apply to each solid.
        /// </summary>
        internal SlotDefinition SlotDefinition { get; set; }

        /// <summary>
        /// Identify oversized radius, slotted holes and countersunk holes.
        /// </summary>
        /// <param name="boltGroup"></param>
        /// <param name="countersunk"></param>
        public ComplexBoltGroup(BoltGroup boltGroup,
                                bool countersunk)
        {
            HoleCollectionList = new List<HoleCollection>();
            Countersunk = countersunk;
            // Five hole flags, matched in ResolveHoles to hole layers ordered from top to bottom.
            Hole = new bool[] { boltGroup.Hole1,
                boltGroup.Hole2,
                boltGroup.Hole3,
                boltGroup.Hole4,
                boltGroup.Hole5};
            // Hole type is looked at only when at least one hole flag is set.
            if ((boltGroup.Hole1 ||
                boltGroup.Hole2 ||
                boltGroup.Hole3 ||
                boltGroup.Hole4) ||
                boltGroup.Hole5)
            {
                if (boltGroup.HoleType == BoltGroup.BoltHoleTypeEnum.HOLE_TYPE_OVERSIZED)
                {
                    // Example: BoltSize 20, Tolerance 2 and SlottedHoleX 3 give a radius of 12.5.
                    OversizeRadius = 0.5 * (boltGroup.BoltSize + boltGroup.Tolerance + boltGroup.SlottedHoleX);
                }
                else
                {
                    //  Split bolt distance is not considered.
                    Countersunk = false;
                    // Any hole type other than oversized builds a slot and turns off the
                    // countersink.
                    SlotDefinition = new SlotDefinition(boltGroup);
                }
            }
        }

        /// <summary>  
        /// Order slot and move oversize radius to inner most.
        /// </summary>
        internal void ResolveHoles()
        {
            Dictionary<double, HoleCollection> collectionDictionary = new Dictionary<double, HoleCollection>();

            // Identify top and bottom parts
            foreach (HoleCollection holeCollection in HoleCollectionList)
            {
                // Empty collections are skipped and never changed below.
                if (holeCollection.Count > 0)
                {
                    BoltHole boltHole = holeCollection[0];
                    Point midPoint = 0.5 * (boltHole.StartPoint + boltHole.EndPoint).ToVector();
                    // Elevation is the first hole's midpoint projected on the bolt group's Z axis.
                    double elevation = holeCollection.BoltGroupCoords.AxisZ().Dot((midPoint - holeCollection.BoltGroupCoords.Origin).ToVector());

                    // Check that dictionary doesn't have the same key
                    while(collectionDictionary.ContainsKey(elevation))
                    {
                        // The nudge keeps keys distinct; two layers at 100 become 100 and
                        // 100.00000001, so the later one sorts first after the reversal.
                        elevation += 0.00000001;
                    }

                    collectionDictionary.Add(elevation, holeCollection);
                }
            }

            List<double> elevations = collectionDictionary.Keys.ToList();
            elevations.Sort();
            // Descending order, so index 0 is the topmost layer.
            elevations.Reverse();

            if (OversizeRadius != null)
            {
                for(int index = 0; index < elevations.Count; index ++)
                {
                    HoleCollection holeCollection = collectionDictionary[elevations[index]];
                    // Only the first five layers can match a hole flag; deeper layers keep their
                    // radius.
                    if (index < 5 && Hole[index])
                        holeCollection.Radius = OversizeRadius.Value;
                }
            }

            if (Countersunk && elevations.Count > 0)
            {
                // Runs after the oversize step, so a top layer given the oversize radius is
                // doubled from it, e.g. 12.5 to 25; other layers lose the countersink.
                HoleCollection holeCollection = collectionDictionary[elevations.First()];
                foreach (HoleCollection holeCollectionFromList in HoleCollectionList)
                {
                    if (holeCollectionFromList == holeCollection)
                        holeCollectionFromList.Radius = 2.0 * holeCollectionFromList.Radius;
                    else
                        holeCollectionFromList.Countersunk = false;
                }
            }

            if (SlotDefinition != null)
            {
                for (int index = 0; index < elevations.Count; index++)
                {
                    HoleCollection holeCollection = collectionDictionary[elevations[index]];
                    if (index < 5 && Hole[index])
                    {
                        // Each flagged layer gets a new SlotDefinition built from the group's, and
                        // Rotate is passed its index from the top.
                        holeCollection.SlotDefinition = new SlotDefinition(SlotDefinition);
                        holeCollection.SlotDefinition.Rotate(index);
                    }
                }
            }
        }
    }
}
