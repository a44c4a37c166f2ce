using System;
using Tekla.Structures.Geometry3d;

namespace BIMReview
{
    /// <summary>
    /// One bolt hole through one part: the points where the bolt axis enters and leaves the part.
    /// With a radius the hole is the cylinder around that segment.
    /// </summary>
    internal class BoltHole
    {
        /// <summary>
        /// How far (in model units, millimetres) a hole may stand out of another and still count
        /// as inside it, for holes found through the same part faces.
        /// </summary>
        private const double Tolerance = 0.01;

        internal BoltHole(Point startPoint, Point endPoint)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
        }

        /// <summary>
        /// The end further along the bolt group's Z axis.
        /// </summary>
        internal Point StartPoint { get; }

        internal Point EndPoint { get; }

        /// <summary>
        /// Set when the hole lies inside a bigger hole of another bolt group, so it is not drilled.
        /// </summary>
        internal bool Eliminated { get; set; }

        /// <summary>
        /// True when the other hole, with otherRadius, lies inside this hole, with radius, and the
        /// two are not the same hole. Holes that are the same either way round contain neither,
        /// so that eliminating contained holes in both directions keeps one of them.
        /// </summary>
        internal bool Contains(BoltHole other, double radius, double otherRadius)
        {
            return Encloses(other, radius, otherRadius) && !other.Encloses(this, otherRadius, radius);
        }

        /// <summary>
        /// True when the cylinder of the other hole lies within this one's. The other cylinder is
        /// the hull of its two end discs, so it lies within when both discs do: each disc centre's
        /// distance from this axis plus the other radius may not pass this radius, and the disc,
        /// tilted by the angle between the axes, may not pass either end of this hole.
        /// </summary>
        private bool Encloses(BoltHole other, double radius, double otherRadius)
        {
            double[] axis = Difference(EndPoint, StartPoint);
            double length = Math.Sqrt(Dot(axis, axis));
            if (length < Tolerance)
            {
                return false;
            }
            for (int i = 0; i < 3; i++)
            {
                axis[i] /= length;
            }

            // A disc square to the other axis reaches along this axis by its radius times the sine
            // of the angle between the axes; a point-like other hole is taken as square to this one.
            double[] otherAxis = Difference(other.EndPoint, other.StartPoint);
            double otherLength = Math.Sqrt(Dot(otherAxis, otherAxis));
            double cosine = otherLength < Tolerance ? 1.0 : Dot(axis, otherAxis) / otherLength;
            double axialReach = otherRadius * Math.Sqrt(Math.Max(0.0, 1.0 - cosine * cosine));

            foreach (Point end in new[] { other.StartPoint, other.EndPoint })
            {
                double[] offset = Difference(end, StartPoint);
                double along = Dot(offset, axis);
                double across = Math.Sqrt(Math.Max(0.0, Dot(offset, offset) - along * along));

                if (across + otherRadius > radius + Tolerance ||
                    along - axialReach < -Tolerance ||
                    along + axialReach > length + Tolerance)
                {
                    return false;
                }
            }
            return true;
        }

        private static double[] Difference(Point a, Point b)
        {
            return new[] { a.X - b.X, a.Y - b.Y, a.Z - b.Z };
        }

        private static double Dot(double[] a, double[] b)
        {
            return a[0] * b[0] + a[1] * b[1] + a[2] * b[2];
        }
    }
}
