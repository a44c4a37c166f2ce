// Replacement for the viewer library's solid construction (AC.Shared.Geometry.SolidModel): profile faces,
// extrusion, solids of revolution for bolt heads, and drilling (which records the hole on the solid).
using System;
using System.Collections.Generic;
using System.Linq;

namespace AC.Shared.Geometry.SolidModel
{
    /// <summary>
    /// Builds profile faces and solids in a local frame (origin, X axis, Y axis; Z = X × Y).
    /// Circles are made of Edge.CircleSegments straight segments in the solids.
    /// </summary>
    public static class Construct
    {
        /// <summary>
        /// A disc of <paramref name="radius"/> in the X/Y plane at <paramref name="centre"/>: one loop
        /// of a single full-circle edge. False when the radius is not positive or the axes are parallel.
        /// </summary>
        public static bool MakeCircleFace(double radius, Vector3 centre, Vector3 axisX, Vector3 axisY, out Face face)
        {
            face = null;
            Vector3 normal = (axisX * axisY).GetNormalizedCopy();
            if (radius <= 0.0 || normal.LengthSquared() == 0.0)
                return false;
            face = new Face(new Plane(centre, normal));
            face.AddLoop().AddCoedge(MakeCircle(radius, centre, axisX, normal, Coedge.Direction.In));
            return true;
        }

        /// <summary>
        /// A ring between <paramref name="innerRadius"/> and <paramref name="outerRadius"/> (e.g. a
        /// washer): an outer circle loop and a reversed inner circle loop. False unless
        /// 0 &lt; inner &lt; outer and the axes are independent.
        /// </summary>
        public static bool MakeCircleHollowFace(double outerRadius, double innerRadius, Vector3 centre, Vector3 axisX, Vector3 axisY, out Face face)
        {
            face = null;
            Vector3 normal = (axisX * axisY).GetNormalizedCopy();
            if (innerRadius <= 0.0 || innerRadius >= outerRadius || normal.LengthSquared() == 0.0)
                return false;
            face = new Face(new Plane(centre, normal));
            face.AddLoop().AddCoedge(MakeCircle(outerRadius, centre, axisX, normal, Coedge.Direction.In));
            face.AddLoop().AddCoedge(MakeCircle(innerRadius, centre, axisX, normal, Coedge.Direction.Out));
            return true;
        }

        /// <summary>
        /// A face bounded by the closed polygon <paramref name="points"/> (straight edges, in order).
        /// False for fewer than three points or a polygon with no area.
        /// </summary>
        public static bool MakePolygonFace(Vector3[] points, out Face face)
        {
            face = null;
            if (points == null || points.Length < 3)
                return false;
            Vector3 normal = Sweep.NewellNormal(points);
            if (normal.LengthSquared() == 0.0)
                return false;
            Vertex[] vertices = points.Select(p => new Vertex(p)).ToArray();
            face = new Face(new Plane(points[0], normal));
            Loop loop = face.AddLoop();
            for (int i = 0; i < vertices.Length; i++)
                loop.AddCoedge(new Coedge(loop, new Edge(vertices[i], vertices[(i + 1) % vertices.Length]), Coedge.Direction.In));
            return true;
        }

        /// <summary>
        /// A countersunk bolt with its head top at <paramref name="origin"/>: a 90° cone from the head
        /// diameter down to the bolt diameter, then the shank, reaching <paramref name="length"/> down
        /// along −Z. False unless 0 &lt; bolt diameter &lt; head diameter and the length is positive.
        /// </summary>
        public static bool MakeCSKBoltSolid(Vector3 origin, Vector3 axisX, Vector3 axisY, double boltDiameter, double headDiameter, double length, out BrepSolid solid)
        {
            solid = null;
            if (boltDiameter <= 0.0 || headDiameter <= boltDiameter || length <= 0.0)
                return false;
            double headRadius = 0.5 * headDiameter;
            double headDepth = Math.Min(0.5 * (headDiameter - boltDiameter), length);
            var radii = new List<double> { headRadius, headRadius - headDepth };
            var heights = new List<double> { 0.0, -headDepth };
            if (length > headDepth)
            {
                radii.Add(0.5 * boltDiameter);
                heights.Add(-length);
            }
            return MakeRevolvedSolid(origin, axisX, axisY, radii, heights, out solid);
        }

        /// <summary>
        /// A truncated cone with <paramref name="baseRadius"/> at <paramref name="origin"/> and
        /// <paramref name="topRadius"/> at <paramref name="height"/> along Z. False for a radius that is
        /// not positive or a zero height.
        /// </summary>
        public static bool MakeConeSolid(Vector3 origin, Vector3 axisX, Vector3 axisY, double baseRadius, double topRadius, double height, out BrepSolid solid)
        {
            solid = null;
            if (baseRadius <= 0.0 || topRadius <= 0.0 || height == 0.0)
                return false;
            return MakeRevolvedSolid(origin, axisX, axisY, new List<double> { baseRadius, topRadius }, new List<double> { 0.0, height }, out solid);
        }

        private static Coedge MakeCircle(double radius, Vector3 centre, Vector3 axisX, Vector3 normal, Coedge.Direction direction)
        {
            var vertex = new Vertex(centre + radius * axisX.GetNormalizedCopy());
            return new Coedge(null, new Edge(vertex, vertex, new Arc(centre, normal, radius)), direction);
        }

        /// <summary>
        /// Stacked circles (radius, height along Z) joined by side faces and closed by two caps; the
        /// heights must run strictly one way.
        /// </summary>
        private static bool MakeRevolvedSolid(Vector3 origin, Vector3 axisX, Vector3 axisY, List<double> radii, List<double> heights, out BrepSolid solid)
        {
            solid = null;
            Vector3 z = (axisX * axisY).GetNormalizedCopy();
            Vector3 x = axisX.GetNormalizedCopy();
            Vector3 y = z * x;
            bool up = heights[heights.Count - 1] > heights[0];
            for (int k = 1; k < heights.Count; k++)
            {
                if (heights[k] == heights[k - 1] || (heights[k] > heights[k - 1]) != up)
                    return false;
            }
            if (z.LengthSquared() == 0.0)
                return false;

            int n = Edge.CircleSegments;
            var compressed = new CompressedBrepSolid();
            var rings = new int[radii.Count][];
            for (int k = 0; k < radii.Count; k++)
            {
                rings[k] = new int[n];
                for (int i = 0; i < n; i++)
                {
                    double angle = 2.0 * Math.PI * i / n;
                    rings[k][i] = compressed.AddPosition(origin + heights[k] * z + radii[k] * (Math.Cos(angle) * x + Math.Sin(angle) * y));
                }
            }
            // A loop turning counter-clockwise about Z faces +Z: the lower cap is reversed.
            int[] first = rings[0], last = rings[rings.Length - 1];
            compressed.AddFace(up ? first.Reverse().ToArray() : first);
            compressed.AddFace(up ? last : last.Reverse().ToArray());
            for (int k = 0; k + 1 < rings.Length; k++)
            {
                for (int i = 0; i < n; i++)
                {
                    int j = (i + 1) % n;
                    int[] quad = { rings[k][i], rings[k][j], rings[k + 1][j], rings[k + 1][i] };
                    compressed.AddFace(up ? quad : quad.Reverse().ToArray());
                }
            }
            solid = compressed.Extract();
            return true;
        }
    }

    /// <summary>
    /// Linear extrusion of faces.
    /// </summary>
    public static class Sweep
    {
        /// <summary>
        /// Extrudes <paramref name="face"/> (its loops made polygons, the first being the outer one)
        /// along <paramref name="sweepVector"/> into a closed polyhedral solid with outward face
        /// normals. False for a face without loops, a loop of fewer than three points, or a sweep
        /// that is zero or parallel to the face.
        /// </summary>
        public static bool SweepFace(Face face, Vector3 sweepVector, out BrepSolid solid)
        {
            solid = null;
            if (face == null || face.Loops.Count == 0 || sweepVector.LengthSquared() == 0.0)
                return false;
            List<List<Vector3>> loops = face.Loops.Select(l => l.GetPoints()).ToList();
            if (loops.Any(l => l.Count < 3))
                return false;
            // The outer loop must turn about the sweep direction, holes the other way round.
            double side = NewellNormal(loops[0]) % sweepVector;
            if (side == 0.0)
                return false;
            if (side < 0.0)
                loops[0].Reverse();
            for (int i = 1; i < loops.Count; i++)
            {
                if (NewellNormal(loops[i]) % sweepVector > 0.0)
                    loops[i].Reverse();
            }

            var compressed = new CompressedBrepSolid();
            var bottom = new List<int[]>();
            var top = new List<int[]>();
            var sides = new List<int[]>();
            foreach (List<Vector3> loop in loops)
            {
                int[] lower = loop.Select(p => compressed.AddPosition(p)).ToArray();
                int[] upper = loop.Select(p => compressed.AddPosition(p + sweepVector)).ToArray();
                bottom.Add(lower.Reverse().ToArray());
                top.Add(upper);
                for (int i = 0; i < lower.Length; i++)
                {
                    int j = (i + 1) % lower.Length;
                    sides.Add(new[] { lower[i], lower[j], upper[j], upper[i] });
                }
            }
            compressed.AddFace(bottom.ToArray());
            compressed.AddFace(top.ToArray());
            foreach (int[] quad in sides)
                compressed.AddFace(quad);
            solid = compressed.Extract();
            return true;
        }

        /// <summary>
        /// The area normal of a polygon (Newell's method), by the right-hand rule.
        /// </summary>
        internal static Vector3 NewellNormal(IList<Vector3> points)
        {
            Vector3 normal = Vector3.Zero;
            for (int i = 0; i < points.Count; i++)
                normal = normal + points[i] * points[(i + 1) % points.Count];
            return normal;
        }
    }

    /// <summary>
    /// Drilling of holes into solids. The hole is recorded on the solid with its definition (the
    /// faces are not cut).
    /// </summary>
    public static class Drill
    {
        /// <summary>
        /// One end of a hole: its shape, centre, axis and radius, and for a slot its slot vector.
        /// </summary>
        public class Hole
        {
            /// <summary>
            /// The cross-section of a hole or of the ends of a slot.
            /// </summary>
            public enum HoleShape
            {
                Round,
                Square,
            }

            /// <summary>
            /// Creates the hole end at <paramref name="position"/> along <paramref name="axis"/>.
            /// </summary>
            public Hole(HoleShape shape, Vector3 position, Vector3 axis, double radius)
            {
                Shape = shape;
                Position = position;
                Axis = axis;
                Radius = radius;
            }

            /// <summary>
            /// The cross-section shape.
            /// </summary>
            public HoleShape Shape { get; set; }

            /// <summary>
            /// The radius (for a slot, half its width).
            /// </summary>
            public double Radius { get; set; }

            /// <summary>
            /// The length and direction a slot extends the hole by (zero for a plain hole).
            /// </summary>
            public Vector3 SlotVector { get; set; }

            internal Vector3 Position { get; set; }

            internal Vector3 Axis { get; set; }

            internal Hole Copy()
            {
                return new Hole(Shape, Position, Axis, Radius) { SlotVector = SlotVector };
            }

            internal void Transform(Matrix4 transform)
            {
                Matrix3 rotation = transform.Matrix3;
                Position = transform * Position;
                Axis = rotation * Axis;
                SlotVector = rotation * SlotVector;
            }
        }

        /// <summary>
        /// Drills the hole running from <paramref name="hole"/> to <paramref name="holeEnd"/> (whose
        /// radius may differ, e.g. for a countersink) into <paramref name="solid"/>, in the solid's
        /// coordinates. <paramref name="throughSolid"/> extends it beyond the two ends. Returns false,
        /// recording nothing, for a radius that is not positive or a zero axis.
        /// </summary>
        public static bool DrillHole(BrepSolid solid, Hole hole, Hole holeEnd, bool throughSolid)
        {
            if (solid == null)
                throw new ArgumentNullException("solid");
            if (hole == null)
                throw new ArgumentNullException("hole");
            if (hole.Radius <= 0.0 || hole.Axis.LengthSquared() == 0.0)
                return false;
            solid.Holes.Add(new DrilledHole(hole.Copy(), holeEnd == null ? null : holeEnd.Copy(), throughSolid));
            return true;
        }
    }

    /// <summary>
    /// A hole recorded on a solid by Drill.DrillHole.
    /// </summary>
    internal sealed class DrilledHole
    {
        internal DrilledHole(Drill.Hole start, Drill.Hole end, bool throughSolid)
        {
            Start = start;
            End = end;
            ThroughSolid = throughSolid;
        }

        internal Drill.Hole Start { get; private set; }

        internal Drill.Hole End { get; private set; }

        internal bool ThroughSolid { get; private set; }

        internal DrilledHole Copy()
        {
            return new DrilledHole(Start.Copy(), End == null ? null : End.Copy(), ThroughSolid);
        }

        internal void Transform(Matrix4 transform)
        {
            Start.Transform(transform);
            if (End != null)
                End.Transform(transform);
        }
    }
}
