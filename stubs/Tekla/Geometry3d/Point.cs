// Stand-in for the Tekla Structures Open API: 3D points, vectors and coordinate systems.
namespace Tekla.Structures.Geometry3d
{
    public class Point
    {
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
            return new Vector(Y * other.Z - Z * other.Y, Z * other.X - X * other.Z, X * other.Y - Y * other.X);
        }

        public Vector GetNormal()
        {
            double length = System.Math.Sqrt(X * X + Y * Y + Z * Z);
            return length == 0 ? new Vector() : new Vector(X / length, Y / length, Z / length);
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
