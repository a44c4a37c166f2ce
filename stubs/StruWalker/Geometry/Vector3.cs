// Replacement for the viewer library's geometry (AC.Shared.Geometry): a 3D vector or position.
using System;

namespace AC.Shared.Geometry
{
    /// <summary>
    /// A 3D vector or position. <c>a * b</c> is the right-handed cross product and <c>a % b</c> the
    /// dot product.
    /// </summary>
    public struct Vector3
    {
        private readonly double mX;
        private readonly double mY;
        private readonly double mZ;

        /// <summary>
        /// Creates the vector (x, y, z).
        /// </summary>
        public Vector3(double x, double y, double z)
        {
            mX = x;
            mY = y;
            mZ = z;
        }

        /// <summary>
        /// The X component.
        /// </summary>
        public double X
        {
            get { return mX; }
        }

        /// <summary>
        /// The Y component.
        /// </summary>
        public double Y
        {
            get { return mY; }
        }

        /// <summary>
        /// The Z component.
        /// </summary>
        public double Z
        {
            get { return mZ; }
        }

        /// <summary>
        /// The unit vector (1, 0, 0).
        /// </summary>
        public static Vector3 XAxis
        {
            get { return new Vector3(1.0, 0.0, 0.0); }
        }

        /// <summary>
        /// The unit vector (0, 1, 0).
        /// </summary>
        public static Vector3 YAxis
        {
            get { return new Vector3(0.0, 1.0, 0.0); }
        }

        /// <summary>
        /// The unit vector (0, 0, 1).
        /// </summary>
        public static Vector3 ZAxis
        {
            get { return new Vector3(0.0, 0.0, 1.0); }
        }

        /// <summary>
        /// The zero vector.
        /// </summary>
        public static Vector3 Zero
        {
            get { return new Vector3(0.0, 0.0, 0.0); }
        }

        /// <summary>
        /// This vector scaled to length 1; the zero vector stays zero.
        /// </summary>
        public Vector3 GetNormalizedCopy()
        {
            double length = Length();
            return length > 0.0 ? (1.0 / length) * this : Zero;
        }

        /// <summary>
        /// The length of the vector.
        /// </summary>
        public double Length()
        {
            return Math.Sqrt(LengthSquared());
        }

        /// <summary>
        /// The squared length of the vector.
        /// </summary>
        public double LengthSquared()
        {
            return mX * mX + mY * mY + mZ * mZ;
        }

        /// <summary>
        /// The sum of two vectors.
        /// </summary>
        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.mX + b.mX, a.mY + b.mY, a.mZ + b.mZ);
        }

        /// <summary>
        /// The difference of two vectors.
        /// </summary>
        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.mX - b.mX, a.mY - b.mY, a.mZ - b.mZ);
        }

        /// <summary>
        /// The reversed vector.
        /// </summary>
        public static Vector3 operator -(Vector3 a)
        {
            return new Vector3(-a.mX, -a.mY, -a.mZ);
        }

        /// <summary>
        /// The vector scaled by <paramref name="s"/>.
        /// </summary>
        public static Vector3 operator *(double s, Vector3 a)
        {
            return new Vector3(s * a.mX, s * a.mY, s * a.mZ);
        }

        /// <summary>
        /// The right-handed cross product: XAxis * YAxis is ZAxis.
        /// </summary>
        public static Vector3 operator *(Vector3 a, Vector3 b)
        {
            return new Vector3(a.mY * b.mZ - a.mZ * b.mY, a.mZ * b.mX - a.mX * b.mZ, a.mX * b.mY - a.mY * b.mX);
        }

        /// <summary>
        /// The dot product.
        /// </summary>
        public static double operator %(Vector3 a, Vector3 b)
        {
            return a.mX * b.mX + a.mY * b.mY + a.mZ * b.mZ;
        }
    }
}
