/*
 * Computes bolt-hole counts, depths, areas and volumes for parts in a Tekla model, and builds
 * drawing plot file names and drawing file lists. Hole height comes either from profile report
 * properties (web or flange thickness, picked by how the bolt plane sits in the part's coordinate
 * system) or from cutting the part solid with a segment along each bolt. Area and volume switch to
 * slot formulas when the part is among the slotted plies, which are found by ordering the bolted
 * parts along the bolt axis. Several methods set the model's current transformation plane, and
 * only HoleHeightForWebAndFlangeProfiles puts back the plane it found, so later geometry work sees
 * whatever plane the last call left. The file-name code expands %keyword% placeholders from a
 * hashtable of drawing values and replaces characters not allowed in paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using Tekla.Structures;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Point = Tekla.Structures.Geometry3d.Point;


namespace BIMReview
{
    internal sealed partial class BIMReviewExport
    {
        #region CalculateHoleCountForProfileWithFlanges
        /// <summary>
        /// Decides whether a bolt group passes through one flange or both flanges of the part. It
        /// builds a segment of the bolt's cut length, centred on the bolt origin and pointing
        /// towards the part origin's foot on the bolt normal. It then tests the two flange inner
        /// faces, placed at plus and minus (height/2 − flange thickness) from that foot. Example:
        /// height 300, flange 10 and cut length 400, with the foot at the bolt origin, gives faces
        /// at ±140 inside a ±200 segment, so 2 × positions.
        /// </summary>
        private static int CalculateHoleCountForProfileWithFlanges(Part teklaPart, BoltGroup bolt)
        {
            var boltCS = bolt.GetCoordinateSystem();
            var partCS = teklaPart.GetCoordinateSystem();

            // Half the cut length, because the segment extends this far on each side of the bolt
            // origin.
            var halfBoltCutLength = (bolt.CutLength / 2.0);

            double height = 0.0;
            teklaPart.GetReportProperty("HEIGHT", ref height);
            // HEIGHT is halved here, so flangeHeight below is the distance from the part centre to
            // a flange's inner face.
            height = height / 2;

            double flangeThick = 0.0;
            teklaPart.GetReportProperty("PROFILE.FLANGE_THICKNESS", ref flangeThick);
            // Plate-like profiles report no flange thickness, so PLATE_THICKNESS is read in that
            // case.
            if (flangeThick == 0)
            {
                teklaPart.GetReportProperty("PROFILE.PLATE_THICKNESS", ref flangeThick);
            }

            // Normal of the bolt group plane; the bolt shanks run along this line.
            Vector normal = Vector.Cross(boltCS.AxisX, boltCS.AxisY);
            Line normalLine = new Line(boltCS.Origin, boltCS.Origin + normal);

            // Foot of the part origin on the bolt normal line; the flange faces are measured from
            // this point.
            var computedPt = Projection.PointToLine(partCS.Origin, normalLine);

            // Direction from the bolt origin towards that foot, normalised so the lengths below
            // are in model units.
            var lineBoltToPt = new Line(boltCS.Origin, computedPt);
            var vectBoltToPt = lineBoltToPt.Direction;
            vectBoltToPt.Normalize();

            var p1 = new Point(boltCS.Origin) + halfBoltCutLength * vectBoltToPt;
            var p2 = new Point(boltCS.Origin) - halfBoltCutLength * vectBoltToPt;

            var boltLineSegment = new LineSegment(p1, p2);

            // Example: height 300 halved to 150, minus flange 10, gives 140.
            var flangeHeight = height - flangeThick;

            var p3 = new Point(computedPt) + flangeHeight * vectBoltToPt;
            var p4 = new Point(computedPt) - flangeHeight * vectBoltToPt;

            // Both flanges count only when both points lie on the bolt segment (distance under
            // 0.001, for rounding); otherwise each position counts as one hole.
            var distTopPoint = Distance.PointToLineSegment(p3, boltLineSegment);
            var distBottomPoint = Distance.PointToLineSegment(p4, boltLineSegment);

            //Two holes
            if (distTopPoint < 0.001 && distBottomPoint < 0.001)
                return bolt.BoltPositions.Count * 2;

            //One hole
            return bolt.BoltPositions.Count;
        }
        #endregion
        /// <summary>
        /// Counts the holes a bolt group makes in a part by intersecting the part solid with each
        /// bolt's shank segment. Each entry/exit pair of intersection points counts as one hole, so
        /// a bolt crossing two separate walls of the part adds two. The work plane is left on the
        /// bolt coordinate system.
        /// </summary>
        private static int CalculateHoleCountForSpecialProfiles(Tekla.Structures.Model.Model teklaModel, Part teklaPart, BoltGroup bolt)
        {
            var holeDepths = new List<double>();
			
			var boltCS = bolt.GetCoordinateSystem();
            var workingPlane = new TransformationPlane(boltCS);
            // The bolt coordinate system becomes the work plane so that the bolt axis is local Z
            // and the positions can be offset by a plain Z vector.
            teklaModel.GetWorkPlaneHandler().SetCurrentTransformationPlane(workingPlane);

            // Part and bolt are selected again after the plane change so that the solid and the
            // bolt positions are read in the bolt coordinate system.
            teklaPart.Select();
            var partSolid = teklaPart.GetSolid();
            bolt.Select();

            var boltCutLengthVector = new Tekla.Structures.Geometry3d.Vector(0, 0, bolt.CutLength);
			
			foreach (Point boltPositionPoint in bolt.BoltPositions)
            {
                // Example: a position at z = 0 with cut length 60 gives a segment from z = −30 to
                // z = 30.
                var holeStart = boltPositionPoint - 0.5 * boltCutLengthVector;
                var holeEnd = boltPositionPoint + 0.5 * boltCutLengthVector;
                var intersect = partSolid.Intersect(holeStart, holeEnd);

                // An odd count cannot be split into entry/exit pairs; the break ends the whole
                // loop, so positions after this one are not counted.
                if (intersect.Count % 2 != 0)
                {
                    break;
                }

                // Points are taken two at a time, as entry and exit; four points mean two holes.
                for (var i = 0; i < intersect.Count; i += 2)
                {
                    holeDepths.Add(Distance.PointToPoint(intersect[i] as Point, intersect[i + 1] as Point));
                }
             }
			
			// The number of pairs collected, not the number of bolt positions.
			return holeDepths.Count;
        }
        /// <summary>
        /// Gives the area and volume for one round hole through the part, or the slot values when
        /// the part is slotted. Example: diameter 22 gives r² = 121, area π·121 ≈ 380.13; with
        /// height 10 the volume is ≈ 3801.3 and the returned area is 2·380.13 − π·22·10 ≈ 69.12.
        /// </summary>
        private void CalculateSingleHoleAreaVolume(Tekla.Structures.Model.Model teklaModel, BoltGroup bolt, Part teklaPart,
            out double area, out double volume)
        {
            // The slot map is built before the round-hole values so that its identifiers can be
            // checked at the end.
            var slottedParts = GetPartsThatHaveSlots(bolt);

            double boltDiameter = 0.0;
            bolt.GetReportProperty("HOLE.DIAMETER", ref boltDiameter);

            double height = GetHoleHeight(teklaModel, teklaPart, bolt);

            // r² is rounded to a whole number before use; diameter 21 gives 110.25, which becomes
            // 110.
            var roundedRadiusSquared = Math.Round(Math.Pow(boltDiameter / 2.0, 2.0));
            area = Math.PI * roundedRadiusSquared;

            // Volume is computed from the single cross-section before area is overwritten with the
            // combined figure on the next line.
            volume = area * height;
            area = area * 2 - Math.PI * boltDiameter * height;

            // For a part that is not slotted, the round-hole values are the result.
            if (!slottedParts.ContainsKey(teklaPart.Identifier))
                return;

            // Both out values are replaced by the slot calculation, which reuses the same height
            // and diameter.
            SlottedBoltAreaVolume(bolt, slottedParts, teklaPart, height, boltDiameter, out area, out volume);
        }
        /// <summary>
        /// Picks the hole depth method from the part's PROFILE_TYPE as classified by
        /// IdentifyPartType; anything that is not a web-and-flange profile is measured from its
        /// solid.
        /// </summary>
        private double GetHoleHeight(Tekla.Structures.Model.Model teklaModel, Part teklaPart, BoltGroup bolt)
        {
            double height = 0.0;
 
            string profileType = string.Empty;
            teklaPart.GetReportProperty("PROFILE_TYPE", ref profileType);

            var partType = IdentifyPartType(profileType);
            switch (partType)
            {
                case ProfileTypes.ProfileWithWebAndFlanges:
                    height = HoleHeightForWebAndFlangeProfiles(teklaModel, teklaPart, bolt);
                    break;
                case ProfileTypes.SpecialProfiles:
                default:
                    height = HoleHeightForSpecialShapedParts(teklaModel, teklaPart, bolt);
                    break;
            }
            return height;
        }
        
        /// <summary>
        /// Uses the first bolt's first entry/exit depth as the hole height, or 0 when no pair was
        /// found.
        /// </summary>
        private double HoleHeightForSpecialShapedParts(Tekla.Structures.Model.Model teklaModel, Part teklaPart, BoltGroup bolt)
        {
            var boltHoleDepths = GetBoltHoleDepths(teklaModel, teklaPart, bolt);
            return boltHoleDepths.Any() ? boltHoleDepths.FirstOrDefault() : 0; ;
        }
		
		/// <summary>
		/// Same solid-intersection walk as CalculateHoleCountForSpecialProfiles, but it returns
		/// each depth instead of a count. Any exception returns the depths collected so far, so
		/// callers may get a partial or empty list. The work plane is left on the bolt coordinate
		/// system.
		/// </summary>
		private IEnumerable<double> GetBoltHoleDepths(Tekla.Structures.Model.Model teklaModel, Part teklaPart, BoltGroup bolt)
        {
            var holeDepths = new List<double>();
            try
            {
				var boltCS = bolt.GetCoordinateSystem();
                var workingPlane = new TransformationPlane(boltCS);
                teklaModel.GetWorkPlaneHandler().SetCurrentTransformationPlane(workingPlane);

                teklaPart.Select();
                var partSolid = teklaPart.GetSolid();
                bolt.Select();

                var boltCutLengthVector = new Vector(0, 0, bolt.CutLength);
                foreach (Point point in bolt.BoltPositions)
                {
                    var holeStart = point - 0.5 * boltCutLengthVector;
                    var holeEnd = point + 0.5 * boltCutLengthVector;
                    var intersect = partSolid.Intersect(holeStart, holeEnd);

                    // An odd intersection count stops the walk for all remaining bolt positions.
                    if (intersect.Count % 2 != 0)
                    {
                        break;
                    }
					
					for (var i = 0; i < intersect.Count; i += 2)
                    {
                        // Depth is the distance between an entry point and its matching exit
                        // point.
                        holeDepths.Add(Distance.PointToPoint(intersect[i] as Point, intersect[i + 1] as Point));
                    }
                }

                return holeDepths;
            }
            catch (Exception)
            {
                return holeDepths;
            }
        }
		
	
		/// <summary>
		/// Reads web or flange thickness as the hole height, depending on where
		/// GetBoltGroupLocation places the bolt group, and falls back to PLATE_THICKNESS when the
		/// profile reports 0.
		/// </summary>
		private double HoleHeightForWebAndFlangeProfiles(Tekla.Structures.Model.Model teklaModel, Part teklaPart, BoltGroup bolt)
        {
            double holeHeight = 0.0;
            // Saved because GetBoltGroupLocation switches the work plane to the part coordinate
            // system.
            var currentTransformationPlane = teklaModel.GetWorkPlaneHandler().GetCurrentTransformationPlane();

            var boltLocation = GetBoltGroupLocation(teklaModel, teklaPart, bolt);

            // Puts the caller's plane back before any further model reads.
            teklaModel.GetWorkPlaneHandler().SetCurrentTransformationPlane(currentTransformationPlane);

            // Any location other than web is treated as flange.
            switch (boltLocation)
            {
                case BoltGroupLocation.BoltIsOnWeb:
                    teklaPart.GetReportProperty("PROFILE.WEB_THICKNESS", ref holeHeight);
                    if (holeHeight == 0)
                    {
                        teklaPart.GetReportProperty("PROFILE.PLATE_THICKNESS", ref holeHeight);
                    }
                    break;
                case BoltGroupLocation.BoltIsOnFlange:
                default:
                    teklaPart.GetReportProperty("PROFILE.FLANGE_THICKNESS", ref holeHeight);
                    if (holeHeight == 0)
                    {
                        teklaPart.GetReportProperty("PROFILE.PLATE_THICKNESS", ref holeHeight);
                    }
                    break;
            }
            return holeHeight;
        }
		
		/// <summary>
		/// Sets the work plane to the part coordinate system and classifies the bolt group there. A
		/// bolt normal not parallel to the part's local XY plane, or a group with no positions, is
		/// treated as on the web; every other case, including a null bolt, returns flange. The
		/// plane is not restored here.
		/// </summary>
		private BoltGroupLocation GetBoltGroupLocation(Tekla.Structures.Model.Model teklaModel, Part teklaPart, BoltGroup bolt)
        {
            var workingPlane = new TransformationPlane(teklaPart.GetCoordinateSystem());
            teklaModel.GetWorkPlaneHandler().SetCurrentTransformationPlane(workingPlane);

            if (bolt != null)
            {
                var boltCoordinateSystem = bolt.GetCoordinateSystem();
                var normalVector = boltCoordinateSystem.AxisX.Cross(boltCoordinateSystem.AxisY);
                var normalLine = new Line(boltCoordinateSystem.Origin, normalVector);
                // The plane through the local origin with normal Z is the part's XY plane in the
                // current work plane.
                if (!Parallel.LineToPlane(normalLine, new GeometricPlane(new Point(0, 0, 0), new Vector(0, 0, 1))))
                {
                    return BoltGroupLocation.BoltIsOnWeb;
                }

                if (bolt.BoltPositions.Count <= 0)
                {
                    return BoltGroupLocation.BoltIsOnWeb;
                }

                // The first position being a Point is the only remaining test, and both outcomes
                // from here are flange.
                if (bolt.BoltPositions[0] is Point)
                {
                    return BoltGroupLocation.BoltIsOnFlange;
                }
            }

            return BoltGroupLocation.BoltIsOnFlange;
        }
        /// <summary>
        /// Maps each slotted part's identifier to its index in the bolted order (0 for the first
        /// part). Hole1 to Hole5 flag slots in the first to fifth part, and a flag is skipped when
        /// there are fewer bolted parts than its index needs. The map stays empty unless all five
        /// flags are set, both slot sizes are positive, or the hole type is slotted.
        /// </summary>
        private Dictionary<Identifier, int> GetPartsThatHaveSlots(BoltGroup bolt)
        {
            var retVal = new Dictionary<Identifier, int>();
            // Only this gate decides whether ordering is attempted; with the hole type slotted,
            // each flag still decides its own part.
            if ((bolt.Hole1 && bolt.Hole2 && bolt.Hole3 && bolt.Hole4 && bolt.Hole5) ||
                (bolt.SlottedHoleX > 0 && bolt.SlottedHoleY > 0) || bolt.HoleType == BoltGroup.BoltHoleTypeEnum.HOLE_TYPE_SLOTTED)
            {
                var boltedParts = PartsBoltedInOrder(bolt);
                if (bolt.Hole1 && boltedParts.Count > 0)
                    retVal.Add(boltedParts[0].Identifier, 0);

                if (bolt.Hole2 && boltedParts.Count > 1)
                    retVal.Add(boltedParts[1].Identifier, 1);

                if (bolt.Hole3 && boltedParts.Count > 2)
                    retVal.Add(boltedParts[2].Identifier, 2);

                if (bolt.Hole4 && boltedParts.Count > 3)
                    retVal.Add(boltedParts[3].Identifier, 3);

                if (bolt.Hole5 && boltedParts.Count > 4)
                    retVal.Add(boltedParts[4].Identifier, 4);
            }

            return retVal;
        }
        /// <summary>
        /// Orders the parts joined by a bolt group along the bolt axis, nearest the far end first.
        /// A segment of cut length, centred on the first bolt position along Cross(AxisY, AxisX),
        /// is intersected with each part's solid. Every entry point is given a signed distance from
        /// the position and added to a sorted dictionary. Returns an empty list for a null group,
        /// no positions, or no intersections.
        /// </summary>
        public static List<Part> PartsBoltedInOrder(BoltGroup bolts)
        {
            var retVal = new List<Part>();
            if (bolts != null && bolts.BoltPositions.Count > 0)
            {
                var boltPos = bolts.BoltPositions[0] as Point;
                if (boltPos != null)
                {
                    var boltCS = bolts.GetCoordinateSystem();
                    // Cross(AxisY, AxisX) points opposite to AxisX × AxisY; scaled to half the cut
                    // length, it is the offset to one end of the segment.
                    Vector normVector =
                        (bolts.CutLength * 0.5)*Vector.Cross(boltCS.AxisY, boltCS.AxisX).GetNormal();
                        
                    Point segmentEnd = boltPos + normVector;

                    var normalLine = new LineSegment((boltPos - normVector), segmentEnd); 
                    
                    // Keyed by identifier so that a part named both as a main part and among the
                    // other parts is ordered only once.
                    var partsToOrder = new Dictionary<Identifier, Part>();
                    if (bolts.PartToBoltTo != null)
                        partsToOrder.Add(bolts.PartToBoltTo.Identifier, bolts.PartToBoltTo);

                    if (bolts.PartToBeBolted != null)
                    {
                        if (!partsToOrder.ContainsKey(bolts.PartToBeBolted.Identifier))
                            partsToOrder.Add(bolts.PartToBeBolted.Identifier, bolts.PartToBeBolted);
					}

                    foreach (Part p in bolts.GetOtherPartsToBolt())
                    {
                        if (p != null && !partsToOrder.ContainsKey(p.Identifier))
                            partsToOrder.Add(p.Identifier, p);
                    }
                  
                    var partsByDistance = new SortedDictionary<double, Part>();

                    foreach (var part in partsToOrder.Values)
                    {
                        var intersect = part.GetSolid().Intersect(normalLine);
                        // Entry points sit at even indices; (Count+1)/2 gives 2 for 3 or 4 points
                        // and 1 for a single point.
                        var noOfPoints = (intersect.Count + 1) / 2;
                        
                        for (int pi = 0; pi < noOfPoints; pi++)
                        {
                            var dist = Distance.PointToPoint((Point)intersect[2 * pi], boltPos);
                            var pVector = new Tekla.Structures.Geometry3d.Vector((Point)intersect[2 * pi] - boltPos);

                            double checkDot = Tekla.Structures.Geometry3d.Vector.Dot(normVector.GetNormal(), pVector.GetNormal());
                            // The sign flips for a negative dot product (-1 up to rounding), so
                            // entries behind the bolt position sort before it.
                            if (checkDot < 0)
                            {
                                dist = -dist;
                            }

                            // A sorted dictionary cannot hold equal keys, so a later part entering
                            // at exactly the same distance is dropped.
                            if (!partsByDistance.ContainsKey(dist))
                                partsByDistance.Add(dist, part);
                        }
                    }

                    if (partsByDistance.Count >= 1)
                    {
                        // A part with several entry points appears more than once among the
                        // values; Distinct keeps it once.
                        retVal = partsByDistance.Values.Distinct().ToList();
                    }
                }
            }

            return retVal;
        }
        /// <summary>
        /// Returns the slot size for one part, swapping X and Y when the rotation setting applies
        /// to that part's index parity. Example: with ROTATE_SLOTS_EVEN, index 2 gets
        /// (SlottedHoleY, SlottedHoleX) and index 1 keeps (X, Y); with ROTATE_SLOTS_ODD it is the
        /// other way round.
        /// </summary>
        public bool GetSlotDimensions(BoltGroup bolt, Dictionary<Identifier, int> slottedPartIdentifiers, Part teklaPart,
            out double dimensionX, out double dimensionY)
        {
            int index;
            // Non-slotted parts, slot sizes both under 0.001, and oversized holes give 0×0 and
            // false. SlottedBoltAreaVolume does not check the result, and there 0×0 falls into the
            // both-axes case, which then gives the round hole (exactly when r² is whole).
            if (!slottedPartIdentifiers.TryGetValue(teklaPart.Identifier, out index) ||
                (bolt.SlottedHoleX < 0.001 && bolt.SlottedHoleY < 0.001) ||
                bolt.HoleType == BoltGroup.BoltHoleTypeEnum.HOLE_TYPE_OVERSIZED)
            {
                dimensionX = 0;
                dimensionY = 0;
                return false;
            }

            dimensionX = bolt.SlottedHoleX;
            dimensionY = bolt.SlottedHoleY;

            // Parallel rotation leaves every part with the same orientation.
            if (bolt.RotateSlots == BoltGroup.BoltRotateSlotsEnum.ROTATE_SLOTS_PARALLEL)
                return true;

            // The low bit of the index gives its parity; 0, 2 and 4 are even.
            if ((index & 0x01) == 0)
            {
                if (bolt.RotateSlots == BoltGroup.BoltRotateSlotsEnum.ROTATE_SLOTS_EVEN)
                {
                    dimensionX = bolt.SlottedHoleY;
                    dimensionY = bolt.SlottedHoleX;
                }
            }
            else if (bolt.RotateSlots == BoltGroup.BoltRotateSlotsEnum.ROTATE_SLOTS_ODD)
            {
                dimensionX = bolt.SlottedHoleY;
                dimensionY = bolt.SlottedHoleX;
            }
            return true;
        }
        /// <summary>
        /// Replaces the round-hole area and volume with slot values. X-only or Y-only slots add a
        /// slot-length × diameter strip to the circle; both axes use a rectangle enlarged by the
        /// diameter, less a constant times r². Example for X only: diameter 22, slot 10 and height
        /// 10 give 380.13 + 220 = 600.13, volume ≈ 6001.3, and area 1200.27 − (69.12 + 20)·10 ≈
        /// 309.12.
        /// </summary>
        private void SlottedBoltAreaVolume(BoltGroup bolt, Dictionary<Identifier, int> slottedPartIdentifiers,
           Part teklaPart, double holeHeight, double boltGroupDiameter, out double area, out double volume)
        {
            // Circle area with r² rounded as in CalculateSingleHoleAreaVolume; the both-axes case
            // overwrites it.
            var roundedRadiusSquared = Math.Round(Math.Pow(boltGroupDiameter / 2.0, 2.0));
            area = Math.PI * roundedRadiusSquared;

            double slotDimensionX, slotDimensionY;
            GetSlotDimensions(bolt, slottedPartIdentifiers, teklaPart, out slotDimensionX, out slotDimensionY);

            switch (SlottedDirectionType(slotDimensionX, slotDimensionY))
            {
                case SlotDirection.SlotOnBothAxes:
                    var constNumber = Math.Round(Math.Pow(boltGroupDiameter / 2.0, 2.0));
                    var bigAX = slotDimensionX + boltGroupDiameter;
                    var bigAY = slotDimensionY + boltGroupDiameter;
                    // Example: diameter 22 with slots 10 by 6 gives 32 × 28 = 896, less the
                    // constant times 121.
                    area = (bigAX * bigAY) - (0.858407346410207 * constNumber);
                    volume = area * holeHeight;

                    // The slot diagonal takes the place of the single slot length in the wall term
                    // below.
                    var slotDiagonal = Math.Sqrt(slotDimensionX * slotDimensionX + slotDimensionY * slotDimensionY);
                    area = area * 2.0 - (((Math.PI * boltGroupDiameter) + (slotDiagonal * 2)) * holeHeight);

                    break;
                case SlotDirection.SlotOnXAxis:
                default:
                    // A Y-only slot does not land here; SlottedDirectionType returns SlotOnYAxis
                    // for it.
                    area = area + (slotDimensionX * boltGroupDiameter);
                    volume = area * holeHeight;

                    area = area * 2 - ((Math.PI * boltGroupDiameter + slotDimensionX * 2) * holeHeight);
                    break;
                case SlotDirection.SlotOnYAxis:
                    area = area + (slotDimensionY * boltGroupDiameter);
                    volume = area * holeHeight;

                    area = area * 2 - ((Math.PI * boltGroupDiameter + slotDimensionY * 2) * holeHeight);
                    break;
            }
           
        }
        /// <summary>
        /// X alone set gives X, Y alone set gives Y; both set or both 0 falls to both axes.
        /// </summary>
        private SlotDirection SlottedDirectionType(double slotDimensionX, double slotDimensionY)
        {
            if (slotDimensionX != 0 && slotDimensionY == 0)
                return SlotDirection.SlotOnXAxis;

            if (slotDimensionY != 0 && slotDimensionX == 0)
                return SlotDirection.SlotOnYAxis;

            return SlotDirection.SlotOnBothAxes;
        }
        /// <summary>
        /// Maps a numeric class string to a colour. Empty, "0", text that fails to parse, and any
        /// exception in the lookup all give ClassZeroColour.
        /// </summary>
        private Color GetClassColour(string classString)
        {
            try
            {
                if (string.IsNullOrEmpty(classString))
                {
                    return ClassZeroColour;
                }
                // The invariant culture makes the parse independent of the machine's regional
                // settings.
                int classInt = int.Parse(classString, CultureInfo.InvariantCulture);
                if (classInt == 0)
                {
                    return ClassZeroColour;
                }

                // Class numbers wrap around the colour table; with ten classes, class 13 picks
                // entry 3.
                int classTabChoice = classInt % NumberOfClasses;

                return ClassColours[classTabChoice];
            }
            catch
            {
                return ClassZeroColour;
            }
        }

        /// <summary>
        /// Searches the directory tree for each pattern in a '|'-separated filter such as
        /// "*.pdf|*.dwg", and returns one path per file name without extension. When the same base
        /// name matches several patterns or folders, the first path added is kept.
        /// </summary>
        private List<string> GetMultipleFiles(string drawingDirectory, string filters)
        {
            // One result list per filter pattern.
            var files = new List<string>[filters.Split('|').Count()];
            var types = filters.Split('|');
            for (int i = 0; i < types.Length; i++)
            {
                files[i] = new List<string>(from filter in types[i] from fs in Directory.GetFiles(drawingDirectory, types[i], SearchOption.AllDirectories) select fs);
            }

            var files1 = new Dictionary<string, string>();

            for (var z = 0; z < files.Length; z++)
            {
                for (var i = 0; i < files[z].Count; i++)
                {
                    for (var a = 0; a < files[z][i].Length; a++)
                    {
                        // Keying on the name without extension means a.pdf and a.dwg count as the
                        // same drawing.
                        var fileKey = Path.GetFileNameWithoutExtension(files[z][i]);
                        if (!files1.ContainsKey(fileKey))
                        {
                            files1.Add(fileKey, files[z][i]);
                        }
                    }
                }
            }

            return files1.Values.ToList();
        }
        /// <summary>
        /// Replaces every invalid path character, then every invalid file-name character, with the
        /// given text. An empty replacement simply deletes them.
        /// </summary>
        private string RemoveInvalidChars(string part, string replacementChar)
        {
            if (part.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
            {
                foreach (var invalidChar in Path.GetInvalidPathChars())
                {
                    // Each invalid character is replaced as a one-character string, so
                    // replacementChar may be longer or empty.
                    part = part.Replace(invalidChar.ToString(), replacementChar);
                }
            }

            if (part.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                foreach (var invalidChar in Path.GetInvalidFileNameChars())
                {
                    part = part.Replace(invalidChar.ToString(), replacementChar);
                }
            }

            return part;
        }
        /// <summary>
        /// Expands a template such as "%KEY%_%KEY2.-%" into a file name. The template is split on
        /// '%', so every piece, including literal text between placeholders, is tried as a keyword.
        /// Each piece's suffix sets the separator used for invalid characters: ".-" gives "-", "."
        /// gives nothing, and the default is "_". A "?" marks a conditional revision text. Matched
        /// pieces are replaced together with their surrounding percent signs.
        /// </summary>
        private string GetDrawingPlotFileName(string plotFileNameTemplate, ArrayList templateInputValues, Hashtable templatePartValues)
        {
            // RemoveEmptyEntries drops the empty piece between adjacent "%%" pairs.
            var templateNameParts = plotFileNameTemplate.Split(new[] { '%' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            foreach (var templatePart in templateNameParts)
            {
                var separator = "_";
                var templatePartKeyWord = templatePart;

                if (templatePartKeyWord.EndsWith(".-"))
                {
                    templatePartKeyWord = templatePartKeyWord.Replace(".-", string.Empty);
                    separator = "-";
                }
                else if (templatePartKeyWord.EndsWith("."))
                {
                    templatePartKeyWord = templatePartKeyWord.Replace(".", string.Empty);
                    separator = string.Empty;
                }
                else if (templatePartKeyWord.Contains("?"))
                {
                    // For "KEY?TEXT" only KEY is looked up; TEXT is used later as the revision
                    // text, and the separator stays "_".
                    templatePartKeyWord = templatePartKeyWord.Substring(0, templatePartKeyWord.IndexOf('?'));
                }

                var isUserDefined = false;
                var userAttributeKey = string.Empty;

                // "X:ATTR" marks a user attribute, and ATTR becomes the hashtable key tried in the
                // second branch.
                if (templatePartKeyWord.Contains(':'))
                {
                    isUserDefined = true;
                    int index = templatePartKeyWord.IndexOf(':');
                    userAttributeKey = templatePartKeyWord.Substring(index + 1);
                }

                // The lookup uses the stripped keyword, but the Replace calls use the full piece,
                // so suffixes and "?" text are removed along with the placeholder.
                var templateNameMappedTeklaReportVar = TemplateNameReportKeyMap[templatePartKeyWord];


                // Mapped report keys are handled first, and only when the hashtable holds a value
                // for them.
                if (!string.IsNullOrWhiteSpace(templateNameMappedTeklaReportVar) && templatePartValues.ContainsKey(templateNameMappedTeklaReportVar))
                {
                    switch (templateNameMappedTeklaReportVar)
                    {
                        case "DRAWING.NAME_BASE":
                            {
                                var cleanedPartValue = string.Empty;
                                var templatePartValue = templatePartValues[templateNameMappedTeklaReportVar].ToString();

                                // Example: "DRAWING_NAME.-" leaves ".-" and "NAME." leaves ".",
                                // which choose how the dots inside the name are rewritten.
                                var removeSuffix = templatePart
                                                        .Replace("DRAWING_NAME", string.Empty)
                                                        .Replace("NAME", string.Empty);

                                if (!string.IsNullOrWhiteSpace(templatePartValue))
                                {
                                    if (removeSuffix == ".-")
                                    {
                                        // The first and last characters of the value are dropped
                                        // before the dots are rewritten, so "xA.1x" becomes "A-1".
                                        cleanedPartValue = templatePartValue.Substring(1, templatePartValue.Length - 2).Replace('.', '-');
                                    }
                                    else if (removeSuffix == ".")
                                    {
                                        cleanedPartValue = templatePartValue.Substring(1, templatePartValue.Length - 2).Replace(".", string.Empty);
                                    }
                                    else
                                    {
                                        cleanedPartValue = templatePartValue.Substring(1, templatePartValue.Length - 2).Replace('.', '_');
                                    }
                                }

                                // If the value is blank, the placeholder is replaced with an empty
                                // string.
                                plotFileNameTemplate = plotFileNameTemplate.Replace("%" + templatePart + "%", RemoveInvalidChars(cleanedPartValue, separator));
                            }
                            break;
                        case "DRAWING.REVISION.NUMBER":
                            // With "?", the text after it is written only when the revision number
                            // is not 0, and nothing is written when it is 0.
                            if (templatePart.Contains("?"))
                            {
                                var index = templatePart.IndexOf('?');
                                var revisionText = templatePart.Substring(index + 1);

                                var revNo = templatePartValues[templateNameMappedTeklaReportVar];

                                // The stored value must be a boxed int, because the unboxing cast
                                // fails for any other type.
                                if ((int)revNo == 0)
                                {
                                    plotFileNameTemplate = plotFileNameTemplate.Replace("%" + templatePart + "%", string.Empty);
                                }

                                else
                                {
                                    plotFileNameTemplate = plotFileNameTemplate.Replace("%" + templatePart + "%", revisionText);
                                }
                            }
                            else
                            {
                                var revNo = templatePartValues[templateNameMappedTeklaReportVar];

                                // Without "?", a positive revision number is written and 0 or
                                // negative leaves nothing.
                                if ((int)revNo > 0)
                                {
                                    plotFileNameTemplate = plotFileNameTemplate.Replace("%" + templatePart + "%", revNo.ToString());
                                }
                                else
                                {
                                    plotFileNameTemplate = plotFileNameTemplate.Replace("%" + templatePart + "%", string.Empty);
                                }
                            }

                            break;

                        case "DRAWING.REVISION.MARK":
                        case "DRAWING.TITLE":
                        case "DRAWING.USERDEFINED.DRAWING_USERFIELD_1":
                        case "DRAWING.USERDEFINED.DRAWING_USERFIELD_2":
                        case "DRAWING.USERDEFINED.DRAWING_USERFIELD_3":
                        case "DRAWING.USERDEFINED.DRAWING_USERFIELD_4":
                        case "DRAWING.USERDEFINED.DRAWING_USERFIELD_5":
                        case "DRAWING.USERDEFINED.DRAWING_USERFIELD_6":
                        case "DRAWING.USERDEFINED.DRAWING_USERFIELD_7":
                        case "DRAWING.USERDEFINED.DRAWING_USERFIELD_8":
                        case "DRAWING.USERDEFINED.DRAWING_USERFIELD_9":
                            {
                                // Text values are written as they are, with only invalid path
                                // characters replaced.
                                var valueFromModel = templatePartValues[templateNameMappedTeklaReportVar].ToString();
                                plotFileNameTemplate = plotFileNameTemplate.Replace("%" + templatePart + "%", RemoveInvalidChars(valueFromModel, separator));
                            }
                            break;
                        default:
                            break;
                    }


                }
                else if (!string.IsNullOrWhiteSpace(templatePart) && (templatePartValues.ContainsKey(templatePart) || templatePartValues.ContainsKey(userAttributeKey)))
                {
                    // This branch is used when there is no mapped report key or the hashtable
                    // lacks its value. The raw piece, or the user attribute key for "X:ATTR", is
                    // then looked up directly.
                    plotFileNameTemplate = plotFileNameTemplate.Replace("%" + templatePart + "%",
                    RemoveInvalidChars((isUserDefined ? templatePartValues[userAttributeKey] : templatePartValues[templatePart]).ToString(), separator));
                }
                else if ((!string.IsNullOrWhiteSpace(templatePart) && TemplateNameReportKeyMap.Get(templatePart) != null) ||
                         (templateInputValues.Contains(templatePart) && !templatePartValues.ContainsKey(templatePart)) ||
                         (templateInputValues.Contains(userAttributeKey) && !templatePartValues.ContainsKey(userAttributeKey)))
                {
                    // Known keywords, and listed inputs with no value, disappear instead of
                    // leaving their names in the file name.
                    plotFileNameTemplate = plotFileNameTemplate.Replace("%" + templatePart + "%", string.Empty);
                }
            }
            // Any '%' left behind by pieces that matched nothing is removed, so their inner text
            // stays in the name.
            plotFileNameTemplate = plotFileNameTemplate.Replace("%", string.Empty);

            return plotFileNameTemplate;
        }
    }
}
