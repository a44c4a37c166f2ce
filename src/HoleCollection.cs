/*
 * Turns the bolt groups attached to a part into per-group lists of bolt holes, found by
 * intersecting a segment along each bolt's axis with the part's solid. HoleCollection builds the
 * holes for one bolt group and records its radius, countersink and complexity. HoleGroupCollection
 * builds one HoleCollection per distinct bolt group GUID, skipping studs. It also registers
 * complex groups in the manager's shared ComplexBoltGroups dictionary. EliminateHoles is called
 * after construction and marks holes of one group that another group's holes contain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace BIMReview
{
    /// <summary>
    /// Each BoltHole holds its two intersection points, the one further along the bolt group's Z
    /// axis first.
    /// </summary>
    internal class HoleCollection : List<BoltHole>
    {
        internal HoleCollection(BoltGroup boltGroup, Solid solid, BoltHoleManager boltHoleManager)
        {
            BoltGroupCoords = boltGroup.GetCoordinateSystem();
            // The NAME report property is what BoltHoleManager uses to classify the bolt type.
            Hashtable properties = new Hashtable();
            ArrayList propertyNames = new ArrayList { "NAME" };
            boltGroup.GetStringReportProperties(propertyNames, ref properties);
            string boltName = properties["NAME"] as string;
            // The radius adds the tolerance to the bolt size before halving: size 20 and tolerance
            // 2 give a radius of 11.
            Radius = 0.5 * (boltGroup.BoltSize + boltGroup.Tolerance);
            Countersunk = false;
            if (boltHoleManager.GetBoltType(boltName) == ScrewItemType.BoltCSK)
            {
                Complex = true;
                Countersunk = true;
            }

            // A slot counts only when at least one hole flag is set and a slot dimension is
            // positive, so slot sizes alone do not make the group complex.
            if (boltGroup.Hole1 || boltGroup.Hole2 || boltGroup.Hole3 || boltGroup.Hole4 || boltGroup.Hole5)
            {
                if (boltGroup.SlottedHoleX > 0 || boltGroup.SlottedHoleY > 0)
                {
                    Complex = true;
                }
            }

            Vector boltAxis = BoltGroupCoords.AxisZ();

            foreach (Point point in boltGroup.BoltPositions)
            {
                // The segment has length CutLength and is centred on the bolt position, so it
                // reaches CutLength / 2 to each side along the axis.
                Point topPoint = point + 0.5 * boltGroup.CutLength * boltAxis;
                Point bottomPoint = point - 0.5 * boltGroup.CutLength * boltAxis;
                LineSegment ls = new LineSegment(topPoint, bottomPoint);
                ArrayList arrayList = solid.Intersect(ls);
                // Only a clean pass through the solid, with entry and exit points, yields a hole;
                // zero, one or more than two intersections add nothing for that bolt.
                if (arrayList.Count == 2)
                {
                    Point firstPoint = arrayList[0] as Point;
                    Point secondPoint = arrayList[1] as Point;
                    double firstDistance = boltAxis.Dot((firstPoint - BoltGroupCoords.Origin).ToVector());
                    double secondDistance = boltAxis.Dot((secondPoint - BoltGroupCoords.Origin).ToVector());
                    // Projecting both points onto the axis from the group origin orders them the
                    // same way for every bolt, whatever order Intersect returns them in.
                    if (firstDistance > secondDistance)
                    {
                        Add(new BoltHole(firstPoint, secondPoint));
                    }
                    else
                    {
                        Add(new BoltHole(secondPoint, firstPoint));
                    }
                }
            }
        }

        internal bool Countersunk { get; set; }

        internal double Radius { get; set; }
        internal bool Complex { get; set; }
        internal CoordinateSystem BoltGroupCoords { get; set; }
        internal SlotDefinition SlotDefinition { get; set; }
    }
    internal class HoleGroupCollection
    {
        internal HoleGroupCollection(Part part, Solid solid, BoltHoleManager boltHoleManager)
        {
            HoleCollections = new Dictionary<Guid, HoleCollection>();
            ContainsComplex = false;
            foreach (ModelObject item in part.GetBolts())
            {
                BoltGroup boltGroup = item as BoltGroup;
                if (boltGroup != null)
                {
                    // Bolt groups with an empty GUID are skipped because the GUID is the
                    // dictionary key here and in ComplexBoltGroups.
                    if (boltGroup.Identifier.GUID != Guid.Empty)
                    {
                        Hashtable properties = new Hashtable();
                        ArrayList propertyNames = new ArrayList { "NAME" };
                        boltGroup.GetStringReportProperties(propertyNames, ref properties);
                        // The stud check runs only when the report returned properties; otherwise
                        // the group is processed as an ordinary bolt.
                        if (properties.Count > 0)
                        {
                            if (boltHoleManager.GetBoltType((properties["NAME"]).ToString()) == ScrewItemType.Stud)
                            {
                                continue;
                            }
                        }

                        // A bolt group listed twice for the part is built only once.
                        if (!HoleCollections.ContainsKey(boltGroup.Identifier.GUID))
                        {
                            HoleCollection holeCollection = new HoleCollection(boltGroup, solid, boltHoleManager);
                            HoleCollections.Add(boltGroup.Identifier.GUID, holeCollection);
                            if (holeCollection.Complex)
                            {
                                ContainsComplex = true;
                                ComplexBoltGroup complexBoltGroup = null;
                                // ComplexBoltGroups lives on the manager, so every
                                // HoleGroupCollection built with the same manager appends its own
                                // collection to the entry for that GUID.
                                if (!boltHoleManager.ComplexBoltGroups.TryGetValue(boltGroup.Identifier.GUID, out complexBoltGroup))
                                {
                                    complexBoltGroup = new ComplexBoltGroup(boltGroup, holeCollection.Countersunk);
                                    boltHoleManager.ComplexBoltGroups.Add(boltGroup.Identifier.GUID, complexBoltGroup);
                                }

                                complexBoltGroup.HoleCollectionList.Add(holeCollection);
                            }
                        }
                    }
                }
            }
        }
        internal Dictionary<Guid, HoleCollection> HoleCollections { get; set; }
        internal bool ContainsComplex { get; set; }
        internal void EliminateHoles()
        {
            // Each ordered pair of different collections is visited, so every group is tested
            // against every other group in both directions. Holes are never compared with holes of
            // their own group, and Eliminated flags are only set, never cleared.
            HoleCollection[] array = HoleCollections.Values.ToArray();
            for (int i = 0; i < array.Length; i++)
            {
                for (int j = 0; j < array.Length; j++)
                {
                    if (i != j)
                    {
                        HoleCollection holeCollection = array[i];
                        HoleCollection holeCollection2 = array[j];

                        foreach (BoltHole hole in holeCollection)
                        {
                            foreach (BoltHole otherHole in holeCollection2)
                            {
                                // The tested hole uses its own group's radius and the other hole
                                // uses the other group's radius.
                                if (hole.Contains(otherHole, holeCollection.Radius, holeCollection2.Radius))
                                {
                                    otherHole.Eliminated = true;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
