// Stand-in for the Tekla Structures Open API: the work plane. The current transformation plane is kept for the
// process; coordinates that objects give out (points, coordinate systems, solids) are expressed in it, and
// coordinates given in are read in it, as Tekla does. The model file keeps global coordinates.
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    /// <summary>
    /// A coordinate system (origin and orthonormal axes in global coordinates) that local coordinates refer to.
    /// </summary>
    public class TransformationPlane
    {
        private readonly Point mOrigin;
        private readonly Vector mAxisX;
        private readonly Vector mAxisY;
        private readonly Vector mAxisZ;

        /// <summary>
        /// The global plane.
        /// </summary>
        internal TransformationPlane() : this(new CoordinateSystem())
        {
        }

        /// <summary>
        /// The plane of a coordinate system given in global coordinates; its Y axis is squared to X.
        /// </summary>
        public TransformationPlane(CoordinateSystem coordinateSystem)
        {
            mOrigin = new Point(coordinateSystem.Origin);
            mAxisX = coordinateSystem.AxisX.GetNormal();
            mAxisZ = mAxisX.Cross(coordinateSystem.AxisY).GetNormal();
            mAxisY = mAxisZ.Cross(mAxisX);
        }

        internal Point ToLocal(Point global)
        {
            return DirectionToLocal(global - mOrigin);
        }

        internal Point ToGlobal(Point local)
        {
            return mOrigin + DirectionToGlobal(local);
        }

        internal Vector DirectionToLocal(Point global)
        {
            return new Vector(global.Dot(mAxisX), global.Dot(mAxisY), global.Dot(mAxisZ));
        }

        internal Vector DirectionToGlobal(Point local)
        {
            return new Vector(mAxisX.Scale(local.X) + mAxisY.Scale(local.Y) + mAxisZ.Scale(local.Z));
        }

        /// <summary>
        /// A coordinate system given in global coordinates, expressed in this plane.
        /// </summary>
        internal CoordinateSystem ToLocal(CoordinateSystem global)
        {
            return new CoordinateSystem(ToLocal(global.Origin), DirectionToLocal(global.AxisX), DirectionToLocal(global.AxisY));
        }
    }

    public class WorkPlaneHandler
    {
        /// <summary>
        /// The plane that coordinates refer to, for the whole process.
        /// </summary>
        internal static TransformationPlane Current = new TransformationPlane();

        public TransformationPlane GetCurrentTransformationPlane()
        {
            return Current;
        }

        public bool SetCurrentTransformationPlane(TransformationPlane plane)
        {
            Current = plane;
            return true;
        }
    }
}
