// Replacement for the viewer library's solids (AC.Shared.Geometry.SolidModel): the editable boundary
// representation solid and its compact, read-only form kept by bodies.
using System;
using System.Collections.Generic;
using System.Linq;
using AC.Applications.StruWalker.Controls;

namespace AC.Shared.Geometry.SolidModel
{
    /// <summary>
    /// A solid held by a body: a BrepSolid or a CompressedBrepSolid.
    /// </summary>
    public interface ISolid
    {
    }

    /// <summary>
    /// An editable solid made of lumps, with the holes drilled into it (kept as their definitions).
    /// </summary>
    public class BrepSolid : ISolid
    {
        private readonly List<Lump> mLumps = new List<Lump>();
        private readonly List<DrilledHole> mHoles = new List<DrilledHole>();

        /// <summary>
        /// Creates an empty solid.
        /// </summary>
        public BrepSolid()
        {
        }

        /// <summary>
        /// Creates a solid of one lump.
        /// </summary>
        public BrepSolid(Lump lump)
        {
            if (lump == null)
                throw new ArgumentNullException("lump");
            mLumps.Add(lump);
        }

        internal List<Lump> Lumps
        {
            get { return mLumps; }
        }

        internal List<DrilledHole> Holes
        {
            get { return mHoles; }
        }

        /// <summary>
        /// Moves the solid from global coordinates into the local coordinates of
        /// <paramref name="coordinateSystem"/> (applies the inverse of its local-to-global matrix).
        /// </summary>
        public void TransformGlobalToLocal(CoordinateSystem coordinateSystem)
        {
            Matrix4 inverse;
            if (!((Matrix4)coordinateSystem).GetInverseAffine(out inverse))
                throw new ArgumentException("The coordinate system's axes are not independent.", "coordinateSystem");
            Transform(inverse);
        }

        /// <summary>
        /// Transforms every vertex, plane, arc and drilled hole by <paramref name="transform"/>
        /// (plane normals and directions by its 3x3 part, which suits rigid transforms).
        /// </summary>
        public void Transform(Matrix4 transform)
        {
            var vertices = new HashSet<Vertex>();
            var arcs = new HashSet<Arc>();
            Matrix3 rotation = transform.Matrix3;
            foreach (Face face in mLumps.SelectMany(l => l.Shells).SelectMany(s => s.Faces))
            {
                Vector3 normal = (rotation * face.Plane.Normal).GetNormalizedCopy();
                face.Plane = new Plane(transform * (face.Plane.Distance * face.Plane.Normal), normal);
                foreach (Coedge coedge in face.Loops.SelectMany(l => l.Coedges))
                {
                    vertices.Add(coedge.Edge.StartVertex);
                    vertices.Add(coedge.Edge.EndVertex);
                    if (coedge.Edge.Curve != null)
                        arcs.Add(coedge.Edge.Curve);
                }
            }
            foreach (Vertex vertex in vertices)
                vertex.Position = transform * vertex.Position;
            foreach (Arc arc in arcs)
            {
                arc.Centre = transform * arc.Centre;
                arc.Normal = (rotation * arc.Normal).GetNormalizedCopy();
            }
            foreach (DrilledHole hole in mHoles)
                hole.Transform(transform);
        }

        /// <summary>
        /// Moves the lumps (and drilled holes) of <paramref name="source"/> into this solid, leaving
        /// the source empty. No boolean union is made: overlapping lumps stay separate.
        /// </summary>
        public void MoveLumps(BrepSolid source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (source == this)
                return;
            mLumps.AddRange(source.mLumps);
            mHoles.AddRange(source.mHoles);
            source.mLumps.Clear();
            source.mHoles.Clear();
        }

        /// <summary>
        /// A deep copy with its own vertices (arc edges become straight segments).
        /// </summary>
        public BrepSolid Clone()
        {
            return new CompressedBrepSolid(this).Extract();
        }
    }

    /// <summary>
    /// The compact form a body keeps its solid in: a table of positions and, per lump, shell and face,
    /// the plane and the loops as lists of position indices. It is not changed after it is made;
    /// ExtractBrepSolid gives an editable copy.
    /// </summary>
    public class CompressedBrepSolid : ISolid
    {
        private readonly List<Vector3> mPositions = new List<Vector3>();
        private readonly List<int> mTags = new List<int>();

        /// <summary>
        /// Lumps, each a list of shells, each a list of faces.
        /// </summary>
        private readonly List<List<List<CompressedFace>>> mLumps = new List<List<List<CompressedFace>>>();
        private readonly List<DrilledHole> mHoles = new List<DrilledHole>();

        internal CompressedBrepSolid()
        {
        }

        /// <summary>
        /// Compresses <paramref name="solid"/>: shared vertices become one position, and arc edges
        /// are divided into straight segments (shared by both faces using the edge).
        /// </summary>
        internal CompressedBrepSolid(BrepSolid solid)
        {
            var indices = new Dictionary<Vertex, int>();
            var arcPoints = new Dictionary<Edge, int[]>();
            Func<Vertex, int> indexOf = vertex =>
            {
                int index;
                if (!indices.TryGetValue(vertex, out index))
                {
                    index = AddPosition(vertex.Position, vertex.Tag);
                    indices.Add(vertex, index);
                }
                return index;
            };
            foreach (Lump lump in solid.Lumps)
            {
                StartLump();
                foreach (Shell shell in lump.Shells)
                {
                    StartShell();
                    foreach (Face face in shell.Faces)
                    {
                        var loops = new List<int[]>();
                        foreach (Loop loop in face.Loops)
                        {
                            var loopIndices = new List<int>();
                            foreach (Coedge coedge in loop.Coedges)
                            {
                                loopIndices.Add(indexOf(coedge.StartVertex));
                                int[] between;
                                if (!arcPoints.TryGetValue(coedge.Edge, out between))
                                {
                                    between = coedge.Edge.GetIntermediatePoints().Select(p => AddPosition(p, 0)).ToArray();
                                    arcPoints.Add(coedge.Edge, between);
                                }
                                loopIndices.AddRange(coedge.Sense == Coedge.Direction.In ? between : between.Reverse());
                            }
                            loops.Add(loopIndices.ToArray());
                        }
                        AddFace(face.Plane.Normal, face.Plane.Distance, loops);
                    }
                }
            }
            mHoles.AddRange(solid.Holes.Select(h => h.Copy()));
        }

        /// <summary>
        /// An editable copy of the solid, read as a document of version
        /// <paramref name="documentFileVersion"/> (1 to StruWalkerDocument.LatestFileVersion).
        /// </summary>
        public BrepSolid ExtractBrepSolid(byte documentFileVersion)
        {
            if (documentFileVersion < 1 || documentFileVersion > StruWalkerDocument.LatestFileVersion)
                throw new ArgumentOutOfRangeException("documentFileVersion", documentFileVersion, "Unknown document file version.");
            return Extract();
        }

        internal IList<Vector3> Positions
        {
            get { return mPositions; }
        }

        internal List<List<List<CompressedFace>>> Lumps
        {
            get { return mLumps; }
        }

        internal List<DrilledHole> Holes
        {
            get { return mHoles; }
        }

        internal int AddPosition(Vector3 position, int tag = 0)
        {
            mPositions.Add(position);
            mTags.Add(tag);
            return mPositions.Count - 1;
        }

        internal void StartLump()
        {
            mLumps.Add(new List<List<CompressedFace>>());
        }

        internal void StartShell()
        {
            if (mLumps.Count == 0)
                StartLump();
            mLumps[mLumps.Count - 1].Add(new List<CompressedFace>());
        }

        /// <summary>
        /// Adds a face to the last shell (starting one if there is none).
        /// </summary>
        internal void AddFace(Vector3 normal, double distance, List<int[]> loops)
        {
            if (mLumps.Count == 0 || mLumps[mLumps.Count - 1].Count == 0)
                StartShell();
            List<List<CompressedFace>> shells = mLumps[mLumps.Count - 1];
            shells[shells.Count - 1].Add(new CompressedFace { Normal = normal, Distance = distance, Loops = loops });
        }

        /// <summary>
        /// Adds a face whose plane is found from its first loop (Newell's method: the normal follows
        /// the loop by the right-hand rule).
        /// </summary>
        internal void AddFace(params int[][] loops)
        {
            Vector3 normal = Vector3.Zero;
            int[] outer = loops[0];
            for (int i = 0; i < outer.Length; i++)
                normal = normal + mPositions[outer[i]] * mPositions[outer[(i + 1) % outer.Length]];
            normal = normal.GetNormalizedCopy();
            AddFace(normal, normal % mPositions[outer[0]], loops.ToList());
        }

        /// <summary>
        /// Builds the editable solid: one Vertex per position, and one Edge per pair of opposite
        /// loop steps (the first loop walking an edge gets an In coedge, the second an Out coedge).
        /// </summary>
        internal BrepSolid Extract()
        {
            var solid = new BrepSolid();
            Vertex[] vertices = mPositions.Select((p, i) => new Vertex(p, mTags[i])).ToArray();
            var openEdges = new Dictionary<long, Edge>();
            foreach (List<List<CompressedFace>> lump in mLumps)
            {
                var shells = new List<Shell>();
                foreach (List<CompressedFace> shell in lump)
                {
                    var faces = new List<Face>();
                    foreach (CompressedFace face in shell)
                    {
                        var loops = new List<Loop>();
                        foreach (int[] loop in face.Loops)
                        {
                            var coedges = new Coedge[loop.Length];
                            for (int i = 0; i < loop.Length; i++)
                            {
                                int a = loop[i], b = loop[(i + 1) % loop.Length];
                                Edge edge;
                                if (openEdges.TryGetValue(EdgeKey(b, a), out edge))
                                {
                                    openEdges.Remove(EdgeKey(b, a));
                                    coedges[i] = new Coedge(null, edge, Coedge.Direction.Out);
                                }
                                else
                                {
                                    edge = new Edge(vertices[a], vertices[b]);
                                    openEdges[EdgeKey(a, b)] = edge;
                                    coedges[i] = new Coedge(null, edge, Coedge.Direction.In);
                                }
                            }
                            loops.Add(new Loop(coedges));
                        }
                        faces.Add(new Face(new Plane(face.Normal, face.Distance), loops.ToArray()));
                    }
                    shells.Add(new Shell(faces.ToArray()));
                }
                solid.Lumps.Add(new Lump(shells.ToArray()));
            }
            solid.Holes.AddRange(mHoles.Select(h => h.Copy()));
            return solid;
        }

        private static long EdgeKey(int start, int end)
        {
            return ((long)start << 32) | (uint)end;
        }
    }

    /// <summary>
    /// One face of a CompressedBrepSolid.
    /// </summary>
    internal sealed class CompressedFace
    {
        internal Vector3 Normal;
        internal double Distance;
        internal List<int[]> Loops;
    }
}
