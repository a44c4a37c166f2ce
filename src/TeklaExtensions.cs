/*
 * Adds vector helpers for Tekla geometry: a coordinate system's normal axis, point-to-vector
 * conversion and Euclidean lengths.
 */
using System;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace BIMReview
{
    internal static class TeklaExtensions {
        /// <summary>
        /// Crossing X with Y in this order gives the right-handed normal, and swapping the operands
        /// would flip it.
        /// </summary>
        internal static Vector AxisZ(this CoordinateSystem coords) => coords.AxisX.Cross(coords.AxisY).GetNormal();

        internal static Vector ToVector(this Point point) => new Vector(point);

        internal static double LengthSquared(this Vector vector) => vector.X * vector.X + vector.Y * vector.Y + vector.Z * vector.Z;

        internal static double Length(this Vector vector) => Math.Sqrt(vector.X * vector.X + vector.Y * vector.Y + vector.Z * vector.Z);
    }
}
