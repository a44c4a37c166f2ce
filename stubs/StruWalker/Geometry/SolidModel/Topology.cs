// Replacement for the viewer library's boundary representation (AC.Shared.Geometry.SolidModel): vertices,
// edges (straight or circular), coedges, loops, planes, faces, shells and lumps.
using System;
using System.Collections.Generic;

namespace AC.Shared.Geometry.SolidModel
{
    /// <summary>
    /// A corner point of a solid. Vertices are compared by reference: loops that share a corner share
    /// the Vertex object.
    /// </summary>
    public class Vertex
    {
        /// <summary>
        /// Creates a vertex at <paramref name="position"/>.
        /// </summary>
        public Vertex(Vector3 position)
            : this(position, 0)
        {
        }

        /// <summary>
        /// Creates a vertex at <paramref name="position"/> carrying the caller's <paramref name="tag"/>.
        /// </summary>
        public Vertex(Vector3 position, int tag)
        {
            Position = position;
            Tag = tag;
        }

        /// <summary>
        /// The position of the vertex.
        /// </summary>
        public Vector3 Position { get; internal set; }

        internal int Tag { get; private set; }
    }

    /// <summary>
    /// A circle, the curve of a circular edge: its centre, the axis the edge turns about (right-hand
    /// rule) and its radius.
    /// </summary>
    public class Arc
    {
        /// <summary>
        /// Creates the circle; the normal is kept as a unit vector.
        /// </summary>
        public Arc(Vector3 centre, Vector3 normal, double radius)
        {
            Centre = centre;
            Normal = normal.GetNormalizedCopy();
            Radius = radius;
        }

        internal Vector3 Centre { get; set; }

        internal Vector3 Normal { get; set; }

        internal double Radius { get; private set; }
    }

    /// <summary>
    /// An edge from a start vertex to an end vertex: straight, or along an arc. An arc edge whose
    /// start and end are the same vertex is a full circle.
    /// </summary>
    public class Edge
    {
        /// <summary>
        /// Number of straight segments a full circle is divided into when a solid is made polyhedral.
        /// </summary>
        internal const int CircleSegments = 16;

        /// <summary>
        /// Creates a straight edge.
        /// </summary>
        public Edge(Vertex startVertex, Vertex endVertex)
            : this(startVertex, endVertex, null)
        {
        }

        /// <summary>
        /// Creates an edge along <paramref name="curve"/> (null for a straight edge).
        /// </summary>
        public Edge(Vertex startVertex, Vertex endVertex, Arc curve)
        {
            if (startVertex == null)
                throw new ArgumentNullException("startVertex");
            if (endVertex == null)
                throw new ArgumentNullException("endVertex");
            StartVertex = startVertex;
            EndVertex = endVertex;
            Curve = curve;
        }

        /// <summary>
        /// The vertex the edge starts at.
        /// </summary>
        public Vertex StartVertex { get; private set; }

        /// <summary>
        /// The vertex the edge ends at.
        /// </summary>
        public Vertex EndVertex { get; private set; }

        internal Arc Curve { get; private set; }

        /// <summary>
        /// The points strictly between start and end when the edge is divided into straight
        /// segments: none for a straight edge; for an arc, points on the circle turning about its
        /// normal, at most 360/CircleSegments degrees apart.
        /// </summary>
        internal List<Vector3> GetIntermediatePoints()
        {
            var points = new List<Vector3>();
            if (Curve == null)
                return points;
            Vector3 n = Curve.Normal;
            Vector3 u = StartVertex.Position - Curve.Centre;
            u = (u - (u % n) * n).GetNormalizedCopy();
            if (u.LengthSquared() == 0.0)
                return points;
            u = Curve.Radius * u;
            Vector3 w = EndVertex.Position - Curve.Centre;
            double angle = 2.0 * Math.PI;
            if (StartVertex != EndVertex)
            {
                angle = Math.Atan2((u * w) % n, u % w);
                if (angle <= 1e-12)
                    angle += 2.0 * Math.PI;
            }
            int segments = Math.Max(1, (int)Math.Ceiling(angle * CircleSegments / (2.0 * Math.PI) - 1e-9));
            Vector3 v = n * u;
            for (int k = 1; k < segments; k++)
            {
                double theta = angle * k / segments;
                points.Add(Curve.Centre + Math.Cos(theta) * u + Math.Sin(theta) * v);
            }
            return points;
        }
    }

    /// <summary>
    /// The use of an edge by a loop: In walks the edge from its start to its end, Out the other way.
    /// In a closed solid each edge is used once each way.
    /// </summary>
    public class Coedge
    {
        /// <summary>
        /// The way a coedge walks its edge.
        /// </summary>
        public enum Direction
        {
            In,
            Out,
        }

        /// <summary>
        /// Creates the use of <paramref name="edge"/> by <paramref name="loop"/> (which may be null
        /// until the coedge is put into a loop). It does not add itself to the loop.
        /// </summary>
        public Coedge(Loop loop, Edge edge, Direction direction)
        {
            if (edge == null)
                throw new ArgumentNullException("edge");
            Loop = loop;
            Edge = edge;
            Sense = direction;
        }

        /// <summary>
        /// The vertex the coedge starts at: the edge's start for In, its end for Out.
        /// </summary>
        public Vertex StartVertex
        {
            get { return Sense == Direction.In ? Edge.StartVertex : Edge.EndVertex; }
        }

        internal Loop Loop { get; set; }

        internal Edge Edge { get; private set; }

        internal Direction Sense { get; private set; }

        /// <summary>
        /// Adds the start position and the arc points that follow it in this coedge's direction.
        /// </summary>
        internal void AppendPoints(List<Vector3> points)
        {
            points.Add(StartVertex.Position);
            List<Vector3> between = Edge.GetIntermediatePoints();
            if (Sense == Direction.Out)
                between.Reverse();
            points.AddRange(between);
        }
    }

    /// <summary>
    /// A closed chain of coedges bounding a face (the first loop of a face is its outer boundary).
    /// </summary>
    public class Loop
    {
        private readonly List<Coedge> mCoedges = new List<Coedge>();

        /// <summary>
        /// Creates a loop of <paramref name="coedges"/>, in order; they become this loop's coedges.
        /// </summary>
        public Loop(Coedge[] coedges)
        {
            foreach (Coedge coedge in coedges)
                AddCoedge(coedge);
        }

        /// <summary>
        /// The coedges in loop order.
        /// </summary>
        public IEnumerable<Coedge> CoedgeList
        {
            get { return mCoedges.AsReadOnly(); }
        }

        /// <summary>
        /// Appends <paramref name="coedge"/> to the loop.
        /// </summary>
        public void AddCoedge(Coedge coedge)
        {
            if (coedge == null)
                throw new ArgumentNullException("coedge");
            coedge.Loop = this;
            mCoedges.Add(coedge);
        }

        internal IList<Coedge> Coedges
        {
            get { return mCoedges; }
        }

        /// <summary>
        /// The loop as a polygon: arcs are divided into straight segments.
        /// </summary>
        internal List<Vector3> GetPoints()
        {
            var points = new List<Vector3>();
            foreach (Coedge coedge in mCoedges)
                coedge.AppendPoints(points);
            return points;
        }
    }

    /// <summary>
    /// An infinite plane: the points p with Normal·p = Distance, Normal being a unit vector.
    /// </summary>
    public class Plane
    {
        /// <summary>
        /// The plane through <paramref name="point"/> with the given normal.
        /// </summary>
        public Plane(Vector3 point, Vector3 normal)
            : this(normal.GetNormalizedCopy(), normal.GetNormalizedCopy() % point)
        {
        }

        /// <summary>
        /// The plane normal·p = distance (both scaled so that the normal has length 1).
        /// </summary>
        public Plane(Vector3 normal, double distance)
        {
            double length = normal.Length();
            Normal = length > 0.0 ? (1.0 / length) * normal : normal;
            Distance = length > 0.0 ? distance / length : distance;
        }

        internal Vector3 Normal { get; private set; }

        internal double Distance { get; private set; }
    }

    /// <summary>
    /// A planar face bounded by loops; its plane normal points out of the solid.
    /// </summary>
    public class Face
    {
        private readonly List<Loop> mLoops;

        /// <summary>
        /// Creates a face on <paramref name="plane"/> with no loops yet.
        /// </summary>
        public Face(Plane plane)
            : this(plane, new Loop[0])
        {
        }

        /// <summary>
        /// Creates a face on <paramref name="plane"/> bounded by <paramref name="loops"/> (outer first).
        /// </summary>
        public Face(Plane plane, Loop[] loops)
        {
            if (plane == null)
                throw new ArgumentNullException("plane");
            Plane = plane;
            mLoops = new List<Loop>(loops);
        }

        /// <summary>
        /// Adds a new empty loop to the face and returns it.
        /// </summary>
        public Loop AddLoop()
        {
            var loop = new Loop(new Coedge[0]);
            mLoops.Add(loop);
            return loop;
        }

        internal Plane Plane { get; set; }

        internal IList<Loop> Loops
        {
            get { return mLoops; }
        }
    }

    /// <summary>
    /// A connected set of faces enclosing a volume.
    /// </summary>
    public class Shell
    {
        /// <summary>
        /// Creates a shell of <paramref name="faces"/>.
        /// </summary>
        public Shell(Face[] faces)
        {
            Faces = new List<Face>(faces);
        }

        internal IList<Face> Faces { get; private set; }
    }

    /// <summary>
    /// One solid piece: an outer shell and any inner (void) shells.
    /// </summary>
    public class Lump
    {
        /// <summary>
        /// Creates a lump of <paramref name="shells"/>.
        /// </summary>
        public Lump(Shell[] shells)
        {
            Shells = new List<Shell>(shells);
        }

        internal IList<Shell> Shells { get; private set; }
    }
}
