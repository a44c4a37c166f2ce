/*
 * Converts Tekla Structures model data into a StruWalker model. It parses grid spacing strings
 * into cumulative coordinates and maps Tekla points, vectors and coordinate systems to AC geometry
 * types. Tekla solids and reinforcement become boundary-representation solids, and Tekla assembly
 * report and user properties are copied into StruWalker assembly attributes. Attribute keys are
 * registered on the model by CreateAttributeDefinitions, and ApplyAttributes looks several of them
 * up by name, so registration is expected to happen first. The class-level fields
 * PositionAssemblyMap, mReplaceInvalidProfileChars, mSubstituteProfileChar and mMergeGirders are
 * shared with the rest of the partial class and steer these helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Model;
using Solid = Tekla.Structures.Solid;
using Tekla.Structures.Plugins;
using Tekla.Structures.Geometry3d;
using System.Reflection;
using Tekla.Structures.Model.UI;
using IONET = System.IO;
using Tekla.Structures.Dialog;
using EventHandler = Tekla.Structures.Plugins.EventHandler;
using FileMode = System.IO.FileMode;
using FileStream = System.IO.FileStream;
using StreamWriter = System.IO.StreamWriter;
using ApplicationException = System.ApplicationException;
using System.Globalization;
using AC.Shared.Geometry;
using AC.Shared.Utility;
using System.Xml.Linq;
using System.IO;
using System.Windows.Forms;
using TeklaCSP = Tekla.Structures.Geometry3d.CoordinateSystem;
using ACCSP = AC.Shared.Geometry.CoordinateSystem;
using Assembly = AC.Applications.StruWalker.Controls.Assembly;
using AC.Applications.StruWalker.Controls;
using AC.Applications.StruWalker.Controls.Welding;
using ACELibrary;
using AC.Shared.StruCad;
using AC.Shared.Geometry.SolidModel;

namespace BIMReview
{
    internal sealed partial class BIMReviewExport
    {
	#region Plugin Helper Methods	


        /// <summary>
        /// Each token is a spacing added to the previous cumulative coordinate, and "n*d" repeats
        /// spacing d n times. LastOrDefault gives 0 on the empty list, so the first value is
        /// measured from zero. Example: {"0", "2*3000", "1500"} yields 0, 3000, 6000, 7500.
        /// Spacings use the invariant culture, so "1500.5" parses with a dot whatever the machine
        /// settings. A malformed token throws, and a count of zero or less adds nothing.
        /// </summary>
        private List<double> ProcessGridCoordinates(string[] coordinates)
        {
            List<double> gridCoordinates = new List<double>();
            foreach (string coordinate in coordinates)
            {
                if (coordinate.Contains('*'))
                {
                    // RemoveEmptyEntries drops empty pieces, so a token such as "*3000" leaves a
                    // single element and the read of index 1 throws.
                    string[] coordinateAndRepetitions = coordinate.Split(new char[] { '*' }, StringSplitOptions.RemoveEmptyEntries);
                    int repetitions = int.Parse(coordinateAndRepetitions[0]);
                    double coordinateReal = double.Parse(coordinateAndRepetitions[1], CultureInfo.InvariantCulture);
                    // Each repetition builds on the value just added, so "3*500" after 1000 gives
                    // 1500, 2000 and 2500 rather than three copies of 1500.
                    for (int repetition = 1; repetition <= repetitions; repetition++)
                        gridCoordinates.Add(gridCoordinates.LastOrDefault() + coordinateReal);
                }
                else
                {
                    // A plain token is also relative, so {"1000", "1000"} gives 1000 and 2000, not
                    // two gridlines at 1000.
                    gridCoordinates.Add(gridCoordinates.LastOrDefault() + double.Parse(coordinate, CultureInfo.InvariantCulture));
                }
            }
            return gridCoordinates;
        }

        // Simple methods for converting Tekla -> AC types
        private AC.Shared.Geometry.Vector3 ConvertDirection(Tekla.Structures.Geometry3d.Vector vector)
        {
            // Components are copied unchanged and then scaled to unit length, so
            // ConvertCoordinateSystem and ExtractSolid receive directions that do not depend on
            // the magnitude of the Tekla vector.
            var normalVector = new AC.Shared.Geometry.Vector3(vector.X, vector.Y, vector.Z); // Tekla has deprecated the DirectionVector class
            return normalVector.GetNormalizedCopy(); // Tekla no longer support the Normalize() method on Vector/DirectionVector
        }

        /// <summary>
        /// Copies X, Y and Z with no scaling or unit change, so positions keep whatever units Tekla
        /// reports.
        /// </summary>
        private AC.Shared.Geometry.Vector3 ConvertPosition(Tekla.Structures.Geometry3d.Point point)
        {
            return new AC.Shared.Geometry.Vector3(point.X, point.Y, point.Z);
        }

        /// <summary>
        /// Convert a coordinate system invariant to whether it is left / right handed
        /// where Tekla is known to return left-handed systems whereas we expect right-handed
        /// systems.
        /// </summary>
        private AC.Shared.Geometry.CoordinateSystem ConvertCoordinateSystem(Tekla.Structures.Geometry3d.CoordinateSystem teklaCoords)
        {
            // Only the Tekla X and Y axes are read; the Tekla Z axis is ignored and rebuilt below.
            var axisX = ConvertDirection(teklaCoords.AxisX);
            var axisY = ConvertDirection(teklaCoords.AxisY);
            // Z is the normalised vector product of X and Y, so it is perpendicular to both even
            // when the Tekla axes are not exactly orthogonal.
            var axisZ = (axisX * axisY).GetNormalizedCopy();
            // Y is recomputed from Z and X so that all three axes are mutually perpendicular;
            // because X and Z are unit length and perpendicular, the new Y is unit length without
            // another normalisation.
            axisY = axisZ * axisX;
            var origin = ConvertPosition(teklaCoords.Origin);

            return new AC.Shared.Geometry.CoordinateSystem(axisX, axisY, axisZ, origin);
        }

        /// <summary>
        /// Gathers every individual bar of the reinforcement into one BrepSolid, so the whole set
        /// becomes a single entity coloured by its class. The entity always goes into the model and
        /// also into the assembly when one is given. If there are no bars, the entity still
        /// receives an empty solid.
        /// </summary>
        private void ProcessReinforcement(Tekla.Structures.Model.Reinforcement reinforcement, Assembly struwalkerAssembly, StruWalkerModel struwalkerModel)
        {
            var brep = new BrepSolid();
            var totalRebars = reinforcement.GetNumberOfRebars();

            for (int rebarNumber = 0; rebarNumber < totalRebars; rebarNumber++)
            {
                // Bars for which GetSingleRebar returns null are skipped, so the solid may hold
                // fewer bars than GetNumberOfRebars reported.
                var individualRebar = reinforcement.GetSingleRebar(rebarNumber, true);
                if (individualRebar != null)
                {
                    CreateRebarSolid(ref brep, individualRebar.Shape.Points, individualRebar.Diameter.ToString());
                }
            }
            var body = new Body(struwalkerModel, brep, false);
            // The identity matrix is used because the bar geometry is built directly in model
            // coordinates.
            var entity = new Entity(struwalkerModel, body, Matrix4.Identity, GetClassColour(reinforcement.Class.ToString()));

            ApplyAttributes(reinforcement, entity, struwalkerAssembly);

            if (struwalkerAssembly != null)
            {
                struwalkerAssembly.AddEntity(entity);
            }
            struwalkerModel.AddEntity(entity);
        }

        /// <summary>
        /// Vertices are shared through a dictionary keyed by Tekla point. Each directed loop
        /// segment either opens a new edge or closes an open edge that runs the opposite way. After
        /// all faces, an empty open-edge list means every edge was met exactly twice in opposite
        /// directions, which is a closed shell. For a cube, each of the 12 edges is opened by one
        /// face and closed by its neighbour, so the solid is returned. Any edge left unmatched
        /// makes the result null, the same as null input.
        /// </summary>
        private AC.Shared.Geometry.SolidModel.BrepSolid ExtractSolid(Tekla.Structures.Model.Solid teklaSolid)
        {
            if (teklaSolid == null)
                return null;

            // make sure the vertex is unique.
            Dictionary<Tekla.Structures.Geometry3d.Point, AC.Shared.Geometry.SolidModel.Vertex> vertices = new Dictionary<Tekla.Structures.Geometry3d.Point, AC.Shared.Geometry.SolidModel.Vertex>();
            //make sure the edge is unique
            List<AC.Shared.Geometry.SolidModel.Edge> edges = new List<AC.Shared.Geometry.SolidModel.Edge>();

            // All faces share the vertex dictionary and open-edge list, so edges are matched
            // across faces, not just within one face.
            Tekla.Structures.Solid.FaceEnumerator faceEnumerator = teklaSolid.GetFaceEnumerator() as Tekla.Structures.Solid.FaceEnumerator;
            List<AC.Shared.Geometry.SolidModel.Face> faces = new List<AC.Shared.Geometry.SolidModel.Face>();
            while (faceEnumerator.MoveNext())
            {
                Tekla.Structures.Solid.Face face = faceEnumerator.Current as Tekla.Structures.Solid.Face;

                Tekla.Structures.Solid.LoopEnumerator loopEnumerator = face.GetLoopEnumerator() as Tekla.Structures.Solid.LoopEnumerator;
                List<AC.Shared.Geometry.SolidModel.Loop> loops = new List<AC.Shared.Geometry.SolidModel.Loop>();
                while (loopEnumerator.MoveNext())
                {
                    Tekla.Structures.Solid.Loop loop = loopEnumerator.Current as Tekla.Structures.Solid.Loop;

                    Tekla.Structures.Solid.VertexEnumerator vertexEnumerator = loop.GetVertexEnumerator() as Tekla.Structures.Solid.VertexEnumerator;
                    List<AC.Shared.Geometry.SolidModel.Vertex> loopVertices = new List<AC.Shared.Geometry.SolidModel.Vertex>();
                    while (vertexEnumerator.MoveNext())
                    {
                        Tekla.Structures.Geometry3d.Point teklaPoint = vertexEnumerator.Current as Tekla.Structures.Geometry3d.Point;
                        AC.Shared.Geometry.SolidModel.Vertex currentVertex = null;
                        // Points that the dictionary treats as equal map to one Vertex object, and
                        // the reference comparison in the edge search depends on this.
                        if (vertices.TryGetValue(teklaPoint, out currentVertex) == false)
                        {
                            currentVertex = new AC.Shared.Geometry.SolidModel.Vertex(ConvertPosition(teklaPoint));
                            vertices.Add(teklaPoint, currentVertex);
                        }
                        loopVertices.Add(currentVertex);
                    }

                    // Every loop is reversed in the same way, so adjacent faces still traverse
                    // shared edges in opposite directions, which the twin search below relies on.
                    loopVertices.Reverse();

                    List<AC.Shared.Geometry.SolidModel.Coedge> coedgelist = new List<AC.Shared.Geometry.SolidModel.Coedge>();
                    for (int vertexNumber = 0; vertexNumber < loopVertices.Count; vertexNumber++)
                    {
                        AC.Shared.Geometry.SolidModel.Vertex startVertex = loopVertices[vertexNumber];
                        // The modulo closes the loop, so four vertices give the segments 0-1, 1-2,
                        // 2-3 and 3-0.
                        AC.Shared.Geometry.SolidModel.Vertex endVertex = loopVertices[(vertexNumber + 1) % loopVertices.Count];
                        AC.Shared.Geometry.SolidModel.Edge currentEdge = null;
                        // Searches only edges that are still open, looking for one that runs from
                        // this segment's end to its start, which means the neighbouring face has
                        // already created it.
                        foreach (var edge in edges)
                        {
                            if (edge.EndVertex == startVertex && edge.StartVertex == endVertex)
                            {
                                currentEdge = edge;
                                break;
                            }
                        }

                        // A segment with no reverse twin creates a new edge marked In and leaves
                        // it open. A matched segment removes the edge and refers to it as Out, so
                        // each edge carries at most one In and one Out coedge.
                        if (currentEdge == null)
                        {
                            currentEdge = new AC.Shared.Geometry.SolidModel.Edge(startVertex, endVertex);
                            edges.Add(currentEdge);
                            // The coedge is created without an owning loop; the loop is built from
                            // the whole array once the segments are done.
                            coedgelist.Add(new AC.Shared.Geometry.SolidModel.Coedge(null, currentEdge, Coedge.Direction.In));
                        }
                        else
                        {
                            // Because a matched edge leaves the open list, a third face using the
                            // same segment opens a new edge that can never close, and the method
                            // then returns null.
                            edges.Remove(currentEdge);
                            coedgelist.Add(new AC.Shared.Geometry.SolidModel.Coedge(null, currentEdge, Coedge.Direction.Out));
                        }
                    }
                    loops.Add(new AC.Shared.Geometry.SolidModel.Loop(coedgelist.ToArray()));
                }

                var normal = ConvertDirection(face.Normal);
                // The face plane passes through the start vertex of the first coedge of the first
                // loop. First() throws if a face has no loops or a loop has no vertices.
                var initVertex = loops.First().CoedgeList.First().StartVertex.Position;
                var plane = new AC.Shared.Geometry.SolidModel.Plane(initVertex, normal);
                faces.Add(new AC.Shared.Geometry.SolidModel.Face(plane, loops.ToArray()));
            }
            // faces.Count > 0 also rejects a solid with no faces.
            if (faces.Count > 0 && edges.Count == 0)
            {
                AC.Shared.Geometry.SolidModel.Shell shell = new AC.Shared.Geometry.SolidModel.Shell(faces.ToArray());
                AC.Shared.Geometry.SolidModel.Lump lump = new AC.Shared.Geometry.SolidModel.Lump(new[] { shell });

                return new AC.Shared.Geometry.SolidModel.BrepSolid(lump);
            }
            else
                return null;
        }

        /// <summary>
        /// Builds one straight cylinder per pair of consecutive points, by sweeping a circular face
        /// from the earlier point to the later one, and moves it into rebarSolid. Bends therefore
        /// become chains of straight pieces with no rounding. A list with fewer than two points
        /// adds nothing.
        /// </summary>
        private void CreateRebarSolid(ref BrepSolid rebarSolid, ArrayList rebarPoints, string rebarSize)
        {
            for (int i = 1; i < rebarPoints.Count; i++)
            {
                Tekla.Structures.Geometry3d.Point startPoint = (Tekla.Structures.Geometry3d.Point)rebarPoints[i - 1];
                AC.Shared.Geometry.Vector3 startPt = new AC.Shared.Geometry.Vector3(startPoint.X, startPoint.Y, startPoint.Z);
                Tekla.Structures.Geometry3d.Point endPoint = (Tekla.Structures.Geometry3d.Point)rebarPoints[i];
                AC.Shared.Geometry.Vector3 endPt = new AC.Shared.Geometry.Vector3(endPoint.X, endPoint.Y, endPoint.Z);
                var sweepDirection = endPt - startPt;
                var rebarPiecePart = new BrepSolid();
                var normal = sweepDirection.GetNormalizedCopy();
                // The cap plane takes the unit segment direction as its normal, with offset normal
                // % startPt, which places it through the segment start.
                var face = new AC.Shared.Geometry.SolidModel.Face(new AC.Shared.Geometry.SolidModel.Plane(normal, normal % startPt));
                var faceLoop = face.AddLoop();

                // A radial direction comes from the vector product with the X axis. For a unit
                // normal its squared length is sin² of the angle to X, so below 0.2 (an angle
                // under about 26.6 degrees) it is too short to be reliable and the Y axis is used
                // instead.
                var perpendicular = AC.Shared.Geometry.Vector3.XAxis * normal;
                if (perpendicular.LengthSquared() < 0.2)
                {
                    perpendicular = AC.Shared.Geometry.Vector3.YAxis * normal;
                }
                perpendicular = perpendicular.GetNormalizedCopy();
                // The radius is half the parsed diameter, so "16" gives 8.
                double radius = Convert.ToDouble(rebarSize) / 2;
                // A single vertex on the circle serves as both ends of a closed arc around
                // startPt, so the loop is one full-circle edge.
                var vertex = new AC.Shared.Geometry.SolidModel.Vertex(startPt + radius * perpendicular, 1);
                var edge = new AC.Shared.Geometry.SolidModel.Edge(vertex, vertex, new AC.Shared.Geometry.SolidModel.Arc(startPt, -normal, radius));
                faceLoop.AddCoedge(new AC.Shared.Geometry.SolidModel.Coedge(faceLoop, edge, Coedge.Direction.Out));
                // If the sweep fails, that segment is left out and the rest of the bar still goes
                // into the solid.
                if (AC.Shared.Geometry.SolidModel.Sweep.SweepFace(face, sweepDirection, out rebarPiecePart))
                {
                    rebarSolid.MoveLumps(rebarPiecePart);
                }
            }
        }

        /// <summary>
        /// Defines the set of Attributes that can be applied to Parts and Components
        /// </summary>
        private void CreateAttributeDefinitions(StruWalkerModel struwalkerModel)
        {
            // Each key is paired with the value type that later SetAttribute calls supply.
            // Lengths, areas, volumes and weights use the Length, Area, Volume and Mass types,
            // which matches the casts in ApplyAttributes.
            struwalkerModel.AddAttributeDefinition(UniqueIdentifierAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(IdentifierAttributeKey, typeof(int));
            struwalkerModel.AddAttributeDefinition(AssemblyNumberAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(AssemblyTypeAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(MainPartNumberAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(PartNumberAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(RebarNumberAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(MarkAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(PreliminaryMarkAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(NameAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(ClassAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(FinishAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(MaterialAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(ProfileAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(ProfileTypeAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(ElementTypeAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(PolyBeamAttributeKey, typeof(bool));
            struwalkerModel.AddAttributeDefinition(CamberingAttributeKey, typeof(double));
            struwalkerModel.AddAttributeDefinition(LengthAttributeKey, typeof(Length));
            struwalkerModel.AddAttributeDefinition(GrossLengthAttributeKey, typeof(Length));
            struwalkerModel.AddAttributeDefinition(WidthAttributeKey, typeof(Length));
            struwalkerModel.AddAttributeDefinition(HeightAttributeKey, typeof(Length));
            struwalkerModel.AddAttributeDefinition(SizeAttributeKey, typeof(Length));
            struwalkerModel.AddAttributeDefinition(RadiusAttributeKey, typeof(Length));
            struwalkerModel.AddAttributeDefinition(InnerDiameterKey, typeof(Length));
            struwalkerModel.AddAttributeDefinition(AreaAttributeKey, typeof(Area));
            struwalkerModel.AddAttributeDefinition(VolumeAttributeKey, typeof(Volume));
            struwalkerModel.AddAttributeDefinition(WeightAttributeKey, typeof(Mass));
            struwalkerModel.AddAttributeDefinition(NetWeightAttributeKey, typeof(Mass));
            struwalkerModel.AddAttributeDefinition(GrossWeightAttributeKey, typeof(Mass));
            struwalkerModel.AddAttributeDefinition(DensityAttributeKey, typeof(double));
            struwalkerModel.AddAttributeDefinition(CentreOfGravityAttributeKey, typeof(Vector3));
            // Phase and lot keys are registered as user attribute definitions. ApplyAttributes
            // writes these four through the Attributes indexer, after looking them up with
            // GetAttributeDefinitionByName.
            struwalkerModel.AddUserAttributeDefinition(PhaseNumberAttributeKey, typeof(int));
            struwalkerModel.AddUserAttributeDefinition(PhaseNameAttributeKey, typeof(string));
            struwalkerModel.AddUserAttributeDefinition(LotNumberAttributeKey, typeof(int));
            struwalkerModel.AddUserAttributeDefinition(LotNameAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(ExecutionClassAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(CenterLineStartPointAttributeKey, typeof(Vector3));
            struwalkerModel.AddAttributeDefinition(CenterLineEndPointAttributeKey, typeof(Vector3));
            struwalkerModel.AddAttributeDefinition(StartPointAttributeKey, typeof(Vector3));
            struwalkerModel.AddAttributeDefinition(EndPointAttributeKey, typeof(Vector3));
            struwalkerModel.AddAttributeDefinition(StartOffsetAttributeKey, typeof(Vector3));
            struwalkerModel.AddAttributeDefinition(EndOffsetAttributeKey, typeof(Vector3));
            struwalkerModel.AddAttributeDefinition(DepthAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(DepthOffsetAttributeKey, typeof(double));
            struwalkerModel.AddAttributeDefinition(PlaneAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(PlaneOffsetAttributeKey, typeof(double));
            struwalkerModel.AddAttributeDefinition(RotationAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(RotationOffsetAttributeKey, typeof(double));
            struwalkerModel.AddAttributeDefinition(ProfileDiameterAttributeKey, typeof(Length));
            struwalkerModel.AddAttributeDefinition(ProfileThicknessAttributeKey, typeof(Length));
            struwalkerModel.AddAttributeDefinition(ProfileFlangeSlopeAttributeKey, typeof(double));
            struwalkerModel.AddAttributeDefinition(ProfileFlangeThicknessOneAttributeKey, typeof(Length));
            struwalkerModel.AddAttributeDefinition(ProfileFlangeThicknessTwoAttributeKey, typeof(Length));
            struwalkerModel.AddAttributeDefinition(ProfileRoundingRadiusOneAttributeKey, typeof(double));
            struwalkerModel.AddAttributeDefinition(ProfileRoundingRadiusTwoAttributeKey, typeof(double));
            struwalkerModel.AddAttributeDefinition(ProfileWebThicknessAttributeKey, typeof(Length));
            struwalkerModel.AddAttributeDefinition(DrawingAttributeKey, typeof(string));
            // Drawing dates are DateTime values, which matches the epoch-plus-seconds conversion
            // in ApplyAttributes.
            struwalkerModel.AddAttributeDefinition(DrawingDateCreatedAttributeKey, typeof(DateTime));
            struwalkerModel.AddAttributeDefinition(DrawingDateModifiedAttributeKey, typeof(DateTime));
            struwalkerModel.AddAttributeDefinition(DrawingDateIssuedAttributeKey, typeof(DateTime));
            struwalkerModel.AddAttributeDefinition(DrawingRevisionAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(DrawingRevisionNumberAttributeKey, typeof(int));
            struwalkerModel.AddAttributeDefinition(DrawingRevisionDateAttributeKey, typeof(DateTime));
            struwalkerModel.AddAttributeDefinition(CamFileAttributeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(BoltSetKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(BoltStandardKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(BoltTypeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(BoltCountKey, typeof(int));
            struwalkerModel.AddAttributeDefinition(NutTypeKey, typeof(string));
            struwalkerModel.AddAttributeDefinition(WasherTypeKey, typeof(string));

            // Weld attribute keys are registered by the weld class itself, so they are absent from
            // the list above.
            AC.Applications.StruWalker.Controls.Welding.Weld.EnsureAttributeDefinitions(struwalkerModel);
        }

        /// <summary>
        /// When mReplaceInvalidProfileChars is set, the platform's invalid file-name characters and
        /// mSubstituteProfileChar are passed to a Replace overload that takes a character array.
        /// Otherwise the string is returned unchanged.
        /// </summary>
        private string SubstituteInvalidCharacters(string invalidCharString)
        {
            if (mReplaceInvalidProfileChars)
            {
                char[] invalidCharList = System.IO.Path.GetInvalidFileNameChars();

                return invalidCharString.Replace(invalidCharList, mSubstituteProfileChar);
            }
            else
                return invalidCharString;
        }

        /// <summary>
        /// The suffix check only decides whether to act. Replace then removes every occurrence of
        /// the suffix in the mark, not just the trailing one.
        /// </summary>
        private string RemoveOutOfDateMarkSuffix(string mark)
        {
            if (mark.EndsWith(OutOfDateMarkSuffix))
            {
                return mark.Replace(OutOfDateMarkSuffix, string.Empty);
            }
            else
                return mark;
        }        

        /// <summary>
        /// Copies attributes from the supplied Assembly object into 
        /// the equivalent StruWalker Assembly Instance object
        /// </summary>
        /// <param name="teklaAssembly">Tekla Assembly Model object containing the Attributes</param>
        /// <param name="struwalkerAssembly">StruWalker Assembly Instance object to receive the Attributes</param>
        private void ApplyAttributes(Tekla.Structures.Model.Assembly teklaAssembly, Assembly struwalkerAssembly)
        {
            // The three report lookups fetch all keys of one type in one call each. Every read
            // below is gated on the matching success flag, so a failed call skips all keys of that
            // type.
            Hashtable assemblyStringReports = new Hashtable();
            Hashtable assemblyDoubleReports = new Hashtable();
            Hashtable assemblyIntegerReports = new Hashtable();
            bool stringReportsSucceeded = teklaAssembly.GetStringReportProperties(TeklaAttributes.AssemblyStringReportProperties, ref assemblyStringReports);
            bool doubleReportsSucceeded = teklaAssembly.GetDoubleReportProperties(TeklaAttributes.AssemblyDoubleReportProperties, ref assemblyDoubleReports);
            bool integerReportsSucceeded = teklaAssembly.GetIntegerReportProperties(TeklaAttributes.AssemblyIntegerReportProperties, ref assemblyIntegerReports);

            Hashtable assemblyIntegerUserProperties = new Hashtable();
            // The integer user-property table is filled here and read again later for cambering.
            if (teklaAssembly.GetIntegerUserProperties(ref assemblyIntegerUserProperties))
            {
                if (assemblyIntegerUserProperties.ContainsKey("EN1090_EXC_ASSEMBLY"))
                {
                    //If this Crashes with Index was outside the bounds of the array Check that no add-on is adding a non integer value for this propery
                    struwalkerAssembly.SetAttribute(ExecutionClassAttributeKey, ExecutionClassStrings[(int)assemblyIntegerUserProperties["EN1090_EXC_ASSEMBLY"]]);
                }
            }

            Hashtable assemblyStringUserProperties = new Hashtable();
            bool userAttributeSuccess = teklaAssembly.GetStringUserProperties(ref assemblyStringUserProperties);
            if (userAttributeSuccess)
            {
                if (assemblyStringUserProperties.ContainsKey("W_FINISH"))
                {
                    // Paint Code is written under a literal name with the raw value from the
                    // hashtable, not through one of the registered keys.
                    struwalkerAssembly.SetAttribute<object>("Paint Code", assemblyStringUserProperties["W_FINISH"]);
                }

                if (assemblyStringUserProperties.ContainsKey("USER_PHASE"))
                {
                    // This phase name is overwritten further down whenever GetPhase succeeds, so
                    // USER_PHASE is kept only when GetPhase fails.
                    struwalkerAssembly.Attributes[
                        struwalkerAssembly.ParentModel.GetAttributeDefinitionByName(PhaseNameAttributeKey)] = assemblyStringUserProperties["USER_PHASE"];
                }
                // Cambering comes from the integer table but is applied only inside the string
                // user-property block, so it is skipped when GetStringUserProperties fails. The
                // value is converted to double to match its registered type.
                if (assemblyIntegerUserProperties.ContainsKey("cambering"))
                {
                    struwalkerAssembly.SetAttribute(CamberingAttributeKey, Convert.ToDouble(assemblyIntegerUserProperties["cambering"]));
                }
            }

            // Generic properties
            struwalkerAssembly.SetAttribute(UniqueIdentifierAttributeKey, teklaAssembly.Identifier.GUID.ToString());
            struwalkerAssembly.SetAttribute(IdentifierAttributeKey, teklaAssembly.Identifier.ID);
            // The instance ID uses the same GUID string as the unique identifier attribute.
            struwalkerAssembly.InstanceID = teklaAssembly.Identifier.GUID.ToString();


            // Attributes from the assembly position number
            if (stringReportsSucceeded && assemblyStringReports.ContainsKey(TeklaAttributes.AssemblyPositionReportKey))
            {
                // The stripped position becomes both the assembly number and the mark.
                // PositionAssemblyMap groups assemblies by that stripped position, so two
                // assemblies marked A1 end up in one list under A1.
                struwalkerAssembly.SetAttribute(AssemblyNumberAttributeKey, RemoveOutOfDateMarkSuffix(assemblyStringReports[TeklaAttributes.AssemblyPositionReportKey].ToString()));
                struwalkerAssembly.SetAttribute(MarkAttributeKey, RemoveOutOfDateMarkSuffix(assemblyStringReports[TeklaAttributes.AssemblyPositionReportKey].ToString()));
                if (PositionAssemblyMap.ContainsKey(RemoveOutOfDateMarkSuffix(assemblyStringReports[TeklaAttributes.AssemblyPositionReportKey].ToString())))
                {
                    PositionAssemblyMap[RemoveOutOfDateMarkSuffix(assemblyStringReports[TeklaAttributes.AssemblyPositionReportKey].ToString())].Add(struwalkerAssembly);
                }
                else
                    PositionAssemblyMap.Add(RemoveOutOfDateMarkSuffix(assemblyStringReports[TeklaAttributes.AssemblyPositionReportKey].ToString()), new List<Assembly>() { struwalkerAssembly });
            }

            string prelimMark = null;
            // The preliminary mark is set only when the user property can be read.
            if (teklaAssembly.GetUserProperty(TeklaAttributes.PrelimMarkUserPropertyKey, ref prelimMark))
            {
                struwalkerAssembly.SetAttribute(PreliminaryMarkAttributeKey, prelimMark);
            }
            struwalkerAssembly.SetAttribute(AssemblyTypeAttributeKey, AssemblyTypeStrings[teklaAssembly.GetAssemblyType()]);

            // The name test is an exact, case-sensitive match. For merged girders the main part
            // number repeats the assembly position instead of reading the main part.
            if (mMergeGirders && teklaAssembly.Name == "GIRDER")
            {
                // A girder without a position report leaves the main part number unset.
                if (stringReportsSucceeded && assemblyStringReports.ContainsKey(TeklaAttributes.AssemblyPositionReportKey))
                    struwalkerAssembly.SetAttribute(MainPartNumberAttributeKey, RemoveOutOfDateMarkSuffix(assemblyStringReports[TeklaAttributes.AssemblyPositionReportKey].ToString()));
            }
            else
            {
                string mainPartPosition = null;
                // GetMainPart may return an object that is not a Part; the cast then yields null
                // and the main part number stays unset.
                Tekla.Structures.Model.Part mainPart = teklaAssembly.GetMainPart() as Tekla.Structures.Model.Part;
                if (mainPart != null && mainPart.GetReportProperty(TeklaAttributes.PartPositionReportKey, ref mainPartPosition))
                {
                    struwalkerAssembly.SetAttribute(MainPartNumberAttributeKey, RemoveOutOfDateMarkSuffix(mainPartPosition));
                }
            }
            struwalkerAssembly.SetAttribute(NameAttributeKey, teklaAssembly.Name);

            // Remaining double reports
            if (doubleReportsSucceeded && assemblyDoubleReports.ContainsKey(TeklaAttributes.LengthReportKey))
            {
                // Each double report is unboxed as double and then cast to its unit type, with no
                // scaling applied here.
                struwalkerAssembly.SetAttribute(LengthAttributeKey, (Length)(double)assemblyDoubleReports[TeklaAttributes.LengthReportKey]);
            }
            if (doubleReportsSucceeded && assemblyDoubleReports.ContainsKey(TeklaAttributes.GrossLengthReportKey))
            {
                struwalkerAssembly.SetAttribute(GrossLengthAttributeKey, (Length)(double)assemblyDoubleReports[TeklaAttributes.GrossLengthReportKey]);
            }
            if (doubleReportsSucceeded && assemblyDoubleReports.ContainsKey(TeklaAttributes.WidthReportKey))
            {
                struwalkerAssembly.SetAttribute(WidthAttributeKey, (Length)(double)assemblyDoubleReports[TeklaAttributes.WidthReportKey]);
            }
            if (doubleReportsSucceeded && assemblyDoubleReports.ContainsKey(TeklaAttributes.HeightReportKey))
            {
                struwalkerAssembly.SetAttribute(HeightAttributeKey, (Length)(double)assemblyDoubleReports[TeklaAttributes.HeightReportKey]);
            }
            if (doubleReportsSucceeded && assemblyDoubleReports.ContainsKey(TeklaAttributes.RadiusReportKey))
            {
                struwalkerAssembly.SetAttribute(RadiusAttributeKey, (Length)(double)assemblyDoubleReports[TeklaAttributes.RadiusReportKey]);
            }
            if (doubleReportsSucceeded && assemblyDoubleReports.ContainsKey(TeklaAttributes.AreaReportKey))
            {
                struwalkerAssembly.SetAttribute(AreaAttributeKey, (Area)(double)assemblyDoubleReports[TeklaAttributes.AreaReportKey]);
            }
            if (doubleReportsSucceeded && assemblyDoubleReports.ContainsKey(TeklaAttributes.VolumeReportKey))
            {
                struwalkerAssembly.SetAttribute(VolumeAttributeKey, (Volume)(double)assemblyDoubleReports[TeklaAttributes.VolumeReportKey]);
            }
            if (doubleReportsSucceeded && assemblyDoubleReports.ContainsKey(TeklaAttributes.WeightReportKey))
            {
                struwalkerAssembly.SetAttribute(WeightAttributeKey, (Mass)(double)assemblyDoubleReports[TeklaAttributes.WeightReportKey]);
            }
            if (doubleReportsSucceeded && assemblyDoubleReports.ContainsKey(TeklaAttributes.GrossWeightReportKey))
            {
                struwalkerAssembly.SetAttribute(GrossWeightAttributeKey, (Mass)(double)assemblyDoubleReports[TeklaAttributes.GrossWeightReportKey]);
            }
            // The centre of gravity is set only when all three components are reported, which
            // avoids a partial vector.
            if (doubleReportsSucceeded &&
                assemblyDoubleReports.ContainsKey(TeklaAttributes.CogXReportKey) && assemblyDoubleReports.ContainsKey(TeklaAttributes.CogYReportKey) && assemblyDoubleReports.ContainsKey(TeklaAttributes.CogZReportKey))
            {
                double cogX = (double)assemblyDoubleReports[TeklaAttributes.CogXReportKey];
                double cogY = (double)assemblyDoubleReports[TeklaAttributes.CogYReportKey];
                double cogZ = (double)assemblyDoubleReports[TeklaAttributes.CogZReportKey];
                struwalkerAssembly.SetAttribute(CentreOfGravityAttributeKey, new Vector3(cogX, cogY, cogZ));
            }
            Tekla.Structures.Model.Phase phase = new Tekla.Structures.Model.Phase();
            // The Phase created above is replaced through the out parameter; its number and name
            // are used only when the call succeeds.
            if (teklaAssembly.GetPhase(out phase))
            {
                struwalkerAssembly.Attributes[struwalkerAssembly.ParentModel.GetAttributeDefinitionByName(PhaseNumberAttributeKey)] = phase.PhaseNumber;
                struwalkerAssembly.Attributes[struwalkerAssembly.ParentModel.GetAttributeDefinitionByName(PhaseNameAttributeKey)] = phase.PhaseName;
            }
            if (integerReportsSucceeded && assemblyIntegerReports.ContainsKey(TeklaAttributes.LotNumberReportKey))
            {
                // The lot number is stored as the boxed value from the report table, without
                // conversion.
                struwalkerAssembly.Attributes[struwalkerAssembly.ParentModel.GetAttributeDefinitionByName(LotNumberAttributeKey)] = assemblyIntegerReports[TeklaAttributes.LotNumberReportKey];
            }
            if (stringReportsSucceeded && assemblyStringReports.ContainsKey(TeklaAttributes.LotNameReportKey))
            {
                struwalkerAssembly.Attributes[struwalkerAssembly.ParentModel.GetAttributeDefinitionByName(LotNameAttributeKey)] = assemblyStringReports[TeklaAttributes.LotNameReportKey];
            }

            // Drawing Properties
            if (integerReportsSucceeded && assemblyIntegerReports.ContainsKey(TeklaAttributes.DrawingRevisionNumberReportKey))
            {
                struwalkerAssembly.SetAttribute(DrawingRevisionNumberAttributeKey, assemblyIntegerReports[TeklaAttributes.DrawingRevisionNumberReportKey]);
            }
            if (stringReportsSucceeded && assemblyStringReports.ContainsKey(TeklaAttributes.DrawingRevisionReportKey))
            {
                struwalkerAssembly.SetAttribute(DrawingRevisionAttributeKey, assemblyStringReports[TeklaAttributes.DrawingRevisionReportKey]);
            }
            if (integerReportsSucceeded && assemblyIntegerReports.ContainsKey(TeklaAttributes.DrawingRevisionDateReportKey))
            {
                // The report value is whole seconds added to UserAttributeLogic.UnixEpochTime, so
                // 86400 lands one day after it. The boxed value must be an int for the cast to
                // succeed.
                struwalkerAssembly.SetAttribute(DrawingRevisionDateAttributeKey, UserAttributeLogic.UnixEpochTime.AddSeconds((int)assemblyIntegerReports[TeklaAttributes.DrawingRevisionDateReportKey]));
            }
            // Creation, modification and issue dates follow the same epoch-plus-seconds conversion
            // as the revision date.
            if (integerReportsSucceeded && assemblyIntegerReports.ContainsKey(TeklaAttributes.DrawingCreateDateReportKey))
            {
                struwalkerAssembly.SetAttribute(DrawingDateCreatedAttributeKey, UserAttributeLogic.UnixEpochTime.AddSeconds((int)assemblyIntegerReports[TeklaAttributes.DrawingCreateDateReportKey]));
            }
            if (integerReportsSucceeded && assemblyIntegerReports.ContainsKey(TeklaAttributes.DrawingModifyDateReportKey))
            {
                struwalkerAssembly.SetAttribute(DrawingDateModifiedAttributeKey, UserAttributeLogic.UnixEpochTime.AddSeconds((int)assemblyIntegerReports[TeklaAttributes.DrawingModifyDateReportKey]));
            }
            if (integerReportsSucceeded && assemblyIntegerReports.ContainsKey(TeklaAttributes.DrawingIssueDateReportKey))
            {
                struwalkerAssembly.SetAttribute(DrawingDateIssuedAttributeKey, UserAttributeLogic.UnixEpochTime.AddSeconds((int)assemblyIntegerReports[TeklaAttributes.DrawingIssueDateReportKey]));
            }
        }

        #endregion

    }

}
