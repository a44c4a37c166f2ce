/*
 * Builds boundary-representation solids for bolt parts placed in a caller-given coordinate system.
 * Shaft, washer and nut draw a planar face in the AxisX/AxisY plane at the origin and sweep it
 * along AxisZ, while the countersunk bolt and cup head each come from one Construct call. When
 * face construction reports failure the method returns null, so callers must check the result. The
 * methods keep no state and can be called in any order.
 */
using AC.Shared.Geometry.SolidModel;
using System;

namespace BIMReview
{
    class BoltLogic
    {
        internal BoltLogic()
        {
             
        }

        internal BrepSolid CreateBoltShaft(AC.Shared.Geometry.CoordinateSystem coords, double boltDiameter, double boltLength)
        {
            BrepSolid boltSolid = null;
            Face boltFace = null;

            if (Construct.MakeCircleFace(0.5 * boltDiameter, coords.Origin, coords.AxisX, coords.AxisY, out boltFace))
            {
                // Sweeps along negative AxisZ, unlike the washer and nut, which grow along
                // positive AxisZ from the origin.
                Sweep.SweepFace(boltFace, -boltLength * coords.AxisZ, out boltSolid);
            }

            return boltSolid;
        }

        internal BrepSolid CreateWasher(AC.Shared.Geometry.CoordinateSystem coords, double washerThickness, double outerDiameter, double innerDiameter)
        {
            BrepSolid washerSolid = null;
            Face washerFace = null;

            if (Construct.MakeCircleHollowFace(0.5 * outerDiameter, 0.5 * innerDiameter, coords.Origin, coords.AxisX, coords.AxisY, out washerFace))
            {
                Sweep.SweepFace(washerFace, washerThickness  * coords.AxisZ, out washerSolid);
            }

            return washerSolid;
        }

        internal BrepSolid CreateHexNut(AC.Shared.Geometry.CoordinateSystem coords, double height, double spanSize)
        {
            BrepSolid nutSolid = null;
            // Radius to the corners, derived from spanSize with the fixed constant; the six
            // vertices below all lie on this circle.
            double radius = 0.5 * spanSize / Math.Sin(1.047197551196598);
            AC.Shared.Geometry.Vector3[] points = new AC.Shared.Geometry.Vector3[6];
            for(int i = 0; i < 6; i ++)
            {
                // Angles run 0, PI/3, ... 5*PI/3, so the first corner lies on AxisX.
                double angle = (i * Math.PI) / 3.0;
                points[i] = coords.Origin + radius * (Math.Cos(angle) * coords.AxisX + Math.Sin(angle) * coords.AxisY);
            }

            Face nutFace = null;

            if (Construct.MakePolygonFace(points, out nutFace))
            {
                Sweep.SweepFace(nutFace, height * coords.AxisZ, out nutSolid);
            }

            return nutSolid;
        }

        internal BrepSolid CreateCSKBolt(AC.Shared.Geometry.CoordinateSystem coords, double boltDiameter, double headDiameter, double length)
        {
            BrepSolid cskBolt = null;
            Construct.MakeCSKBoltSolid(coords.Origin, coords.AxisX, coords.AxisY, boltDiameter, headDiameter, length, out cskBolt);
            return cskBolt;
        }

        internal BrepSolid CreateCupHead(AC.Shared.Geometry.CoordinateSystem coords, double headHeight, double headDiameter)
        {
            BrepSolid cupHead = null;
            // Both cone radii are fixed fractions of headDiameter: for 20 this passes 10 and 4.
            Construct.MakeConeSolid(coords.Origin, coords.AxisX, coords.AxisY, 0.5 * headDiameter, 0.2 * headDiameter, headHeight, out cupHead);
            return cupHead;
        }
    }
}
