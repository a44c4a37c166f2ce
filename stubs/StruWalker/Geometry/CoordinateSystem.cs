// Replacement for the viewer library's geometry (AC.Shared.Geometry): a local coordinate system.
namespace AC.Shared.Geometry
{
    /// <summary>
    /// A local coordinate system: an origin and three axes, given in global coordinates.
    /// </summary>
    public class CoordinateSystem
    {
        private readonly Vector3 mAxisX;
        private readonly Vector3 mAxisY;
        private readonly Vector3 mAxisZ;

        /// <summary>
        /// Creates the system with the given axes and origin (the axes are kept as given).
        /// </summary>
        public CoordinateSystem(Vector3 axisX, Vector3 axisY, Vector3 axisZ, Vector3 origin)
        {
            mAxisX = axisX;
            mAxisY = axisY;
            mAxisZ = axisZ;
            Origin = origin;
        }

        /// <summary>
        /// Creates a copy of <paramref name="other"/>; changing the copy's origin leaves the original.
        /// </summary>
        public CoordinateSystem(CoordinateSystem other)
            : this(other.mAxisX, other.mAxisY, other.mAxisZ, other.Origin)
        {
        }

        /// <summary>
        /// The origin in global coordinates.
        /// </summary>
        public Vector3 Origin { get; set; }

        /// <summary>
        /// The local X axis.
        /// </summary>
        public Vector3 AxisX
        {
            get { return mAxisX; }
        }

        /// <summary>
        /// The local Y axis.
        /// </summary>
        public Vector3 AxisY
        {
            get { return mAxisY; }
        }

        /// <summary>
        /// The local Z axis.
        /// </summary>
        public Vector3 AxisZ
        {
            get { return mAxisZ; }
        }

        /// <summary>
        /// The global position of the local position (x, y, z): Origin + x·AxisX + y·AxisY + z·AxisZ.
        /// </summary>
        public Vector3 PositionLocalToGlobal(Vector3 localPosition)
        {
            return Origin + localPosition.X * mAxisX + localPosition.Y * mAxisY + localPosition.Z * mAxisZ;
        }

        /// <summary>
        /// The local-to-global matrix of the system: its columns are AxisX, AxisY, AxisZ and Origin.
        /// </summary>
        public static implicit operator Matrix4(CoordinateSystem coordinateSystem)
        {
            Vector3 x = coordinateSystem.mAxisX, y = coordinateSystem.mAxisY, z = coordinateSystem.mAxisZ, o = coordinateSystem.Origin;
            return new Matrix4(new[]
            {
                x.X, y.X, z.X, o.X,
                x.Y, y.Y, z.Y, o.Y,
                x.Z, y.Z, z.Z, o.Z,
                0.0, 0.0, 0.0, 1.0,
            });
        }
    }
}
