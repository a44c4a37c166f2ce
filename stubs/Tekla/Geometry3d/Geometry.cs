// Stand-in for the Tekla Structures Open API: lines, segments, planes and polylines with the projection,
// distance and parallelism tests (plain vector formulas).
using System;
using System.Collections;

namespace Tekla.Structures.Geometry3d
{
    /// <summary>
    /// An infinite line through a point in a direction.
    /// </summary>
    public class Line
    {
        public Line(Point p1, Point p2) : this(p1, new Vector(p2 - p1))
        {
        }

        public Line(Point point, Vector direction)
        {
            Origin = new Point(point);
            Direction = new Vector(direction);
        }

        internal Point Origin { get; private set; }

        public Vector Direction { get; private set; }
    }

    /// <summary>
    /// The segment between two points.
    /// </summary>
    public class LineSegment
    {
        public LineSegment(Point point1, Point point2)
        {
            Point1 = new Point(point1);
            Point2 = new Point(point2);
        }

        internal Point Point1 { get; private set; }

        internal Point Point2 { get; private set; }
    }

    /// <summary>
    /// The plane through a point with a normal.
    /// </summary>
    public class GeometricPlane
    {
        public GeometricPlane(Point origin, Vector normal)
        {
            Origin = new Point(origin);
            Normal = normal.GetNormal();
        }

        internal Point Origin { get; private set; }

        internal Vector Normal { get; private set; }
    }

    /// <summary>
    /// Points joined in order.
    /// </summary>
    public class PolyLine
    {
        internal PolyLine(ArrayList points)
        {
            Points = points;
        }

        public ArrayList Points { get; private set; }
    }

    public static class Projection
    {
        /// <summary>
        /// The foot of the perpendicular from the point to the line.
        /// </summary>
        public static Point PointToLine(Point point, Line line)
        {
            Vector direction = line.Direction.GetNormal();
            return line.Origin + direction.Scale(direction.Dot(point - line.Origin));
        }
    }

    public static class Distance
    {
        /// <summary>
        /// The distance to the nearest point of the segment.
        /// </summary>
        public static double PointToLineSegment(Point point, LineSegment lineSegment)
        {
            Point along = lineSegment.Point2 - lineSegment.Point1;
            double lengthSquared = along.Dot(along);
            double t = lengthSquared == 0 ? 0 : Math.Max(0, Math.Min(1, (point - lineSegment.Point1).Dot(along) / lengthSquared));
            return PointToPoint(point, lineSegment.Point1 + along.Scale(t));
        }

        public static double PointToPoint(Point point1, Point point2)
        {
            Point difference = point1 - point2;
            return Math.Sqrt(difference.Dot(difference));
        }
    }

    public static class Parallel
    {
        /// <summary>
        /// True when the line's direction is perpendicular to the plane's normal (within 1e-6 of the cosine).
        /// </summary>
        public static bool LineToPlane(Line line, GeometricPlane plane)
        {
            return Math.Abs(line.Direction.GetNormal().Dot(plane.Normal)) < Point.Epsilon;
        }
    }
}
