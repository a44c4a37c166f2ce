// Stand-in for the Tekla Structures Open API: 3D points, vectors and coordinate systems.
using System;

namespace Tekla.Structures.Geometry3d
{
    /// <summary>
    /// A point in model units (mm). Two points are equal when every coordinate differs by less than
    /// <see cref="Epsilon"/>, as the solids' shared vertices need.
    /// </summary>
    public class Point
    {
        internal const double Epsilon = 1e-6;

        public double X;
        public double Y;
        public double Z;

        public Point()
        {
        }

        public Point(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Point(Point point) : this(point.X, point.Y, point.Z)
        {
        }

        public static Point operator +(Point p1, Point p2)
        {
            return new Point(p1.X + p2.X, p1.Y + p2.Y, p1.Z + p2.Z);
        }

        public static Point operator -(Point p1, Point p2)
        {
            return new Point(p1.X - p2.X, p1.Y - p2.Y, p1.Z - p2.Z);
        }

        /// <summary>
        /// True for a point at the same place within <see cref="Epsilon"/>.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as Point;
            return other != null && Math.Abs(X - other.X) < Epsilon && Math.Abs(Y - other.Y) < Epsilon && Math.Abs(Z - other.Z) < Epsilon;
        }

        /// <summary>
        /// Hashes the coordinates rounded to a grid coarser than <see cref="Epsilon"/>, so equal points hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return (Math.Round(X, 3), Math.Round(Y, 3), Math.Round(Z, 3)).GetHashCode();
        }

        internal double Dot(Point other)
        {
            return X * other.X + Y * other.Y + Z * other.Z;
        }

        internal Point Scale(double factor)
        {
            return new Point(X * factor, Y * factor, Z * factor);
        }
    }

    public class Vector : Point
    {
        public Vector()
        {
        }

        public Vector(double x, double y, double z) : base(x, y, z)
        {
        }

        public Vector(Point point) : base(point)
        {
        }

        /// <summary>
        /// The right-handed cross product this × other.
        /// </summary>
        public Vector Cross(Vector other)
        {
            return Cross(this, other);
        }

        /// <summary>
        /// The right-handed cross product v1 × v2.
        /// </summary>
        public static Vector Cross(Vector v1, Vector v2)
        {
            return new Vector(v1.Y * v2.Z - v1.Z * v2.Y, v1.Z * v2.X - v1.X * v2.Z, v1.X * v2.Y - v1.Y * v2.X);
        }

        public double Dot(Vector vector)
        {
            return base.Dot(vector);
        }

        public static double Dot(Vector v1, Vector v2)
        {
            return v1.Dot(v2);
        }

        /// <summary>
        /// A unit vector in this direction (the zero vector stays zero).
        /// </summary>
        public Vector GetNormal()
        {
            var normal = new Vector(this);
            normal.Normalize();
            return normal;
        }

        /// <summary>
        /// Scales this vector to unit length and returns its former length.
        /// </summary>
        public double Normalize()
        {
            double length = Math.Sqrt(X * X + Y * Y + Z * Z);
            if (length > 0)
            {
                X /= length;
                Y /= length;
                Z /= length;
            }
            return length;
        }

        public static Vector operator *(double multiplier, Vector vector)
        {
            return new Vector(vector.Scale(multiplier));
        }
    }

    /// <summary>
    /// An origin with two axes; the third axis is their cross product.
    /// </summary>
    public class CoordinateSystem
    {
        public CoordinateSystem()
        {
            Origin = new Point();
            AxisX = new Vector(1, 0, 0);
            AxisY = new Vector(0, 1, 0);
        }

        public CoordinateSystem(Point origin, Vector axisX, Vector axisY)
        {
            Origin = origin;
            AxisX = axisX;
            AxisY = axisY;
        }

        public Point Origin { get; set; }

        public Vector AxisX { get; set; }

        public Vector AxisY { get; set; }
    }
}
