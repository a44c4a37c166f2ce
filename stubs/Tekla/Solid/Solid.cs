// Stand-in for the Tekla Structures Open API: the topology of a solid (faces, their loops and the loops'
// vertices) and the enumerators over it.
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Solid
{
    /// <summary>
    /// A planar face with its outward unit normal and its loops.
    /// </summary>
    public class Face
    {
        internal Face(Vector normal, List<Loop> loops)
        {
            Normal = normal;
            Loops = loops;
        }

        public Vector Normal { get; private set; }

        internal List<Loop> Loops { get; private set; }

        public LoopEnumerator GetLoopEnumerator()
        {
            return new LoopEnumerator(Loops);
        }
    }

    /// <summary>
    /// A closed loop of vertices, clockwise seen from outside the solid.
    /// </summary>
    public class Loop
    {
        internal Loop(List<Point> vertices)
        {
            Vertices = vertices;
        }

        internal List<Point> Vertices { get; private set; }

        public VertexEnumerator GetVertexEnumerator()
        {
            return new VertexEnumerator(Vertices);
        }
    }

    public class FaceEnumerator
    {
        private readonly List<Face> mFaces;
        private int mIndex = -1;

        internal FaceEnumerator(List<Face> faces)
        {
            mFaces = faces;
        }

        public Face Current
        {
            get { return mIndex >= 0 && mIndex < mFaces.Count ? mFaces[mIndex] : null; }
        }

        public bool MoveNext()
        {
            return ++mIndex < mFaces.Count;
        }
    }

    public class LoopEnumerator
    {
        private readonly List<Loop> mLoops;
        private int mIndex = -1;

        internal LoopEnumerator(List<Loop> loops)
        {
            mLoops = loops;
        }

        public Loop Current
        {
            get { return mIndex >= 0 && mIndex < mLoops.Count ? mLoops[mIndex] : null; }
        }

        public bool MoveNext()
        {
            return ++mIndex < mLoops.Count;
        }
    }

    public class VertexEnumerator
    {
        private readonly List<Point> mVertices;
        private int mIndex = -1;

        internal VertexEnumerator(List<Point> vertices)
        {
            mVertices = vertices;
        }

        /// <summary>
        /// A copy of the vertex, so callers may change it.
        /// </summary>
        public Point Current
        {
            get { return mIndex >= 0 && mIndex < mVertices.Count ? new Point(mVertices[mIndex]) : null; }
        }

        public bool MoveNext()
        {
            return ++mIndex < mVertices.Count;
        }
    }
}
