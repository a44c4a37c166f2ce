// Replacement for the viewer library's file writer (stand-in): writes a review document as readable XML.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using AC.Applications.StruWalker.Controls.Profiles;
using AC.Applications.StruWalker.Controls.Welding;
using AC.Shared.Geometry;
using AC.Shared.Geometry.SolidModel;
using AC.Shared.Utility;

namespace AC.Applications.StruWalker.Controls
{
    /// <summary>
    /// Writes a .bswx file: element BswxDocument (FileVersion, Units, ModelID, colours, DisplayGrid)
    /// holding one Model per model (Source, Name, Identifier, WeldStandard, Transform) with its
    /// AttributeDefinitions, Entities (attributes, Body with its attributes and Solid topology, Weld
    /// data), Assemblies, Grid, Profiles, DrawingFiles, CamFiles and GanttCharts, then AdditionalData.
    /// Matrices are written row by row; objects refer to each other by their Index in their list.
    /// </summary>
    internal static class BswxWriter
    {
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        internal static void Write(StruWalkerDocument document, string fileName, AdditionalSerialisedData additionalData)
        {
            var settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
            using (XmlWriter writer = XmlWriter.Create(fileName, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("BswxDocument");
                Attribute(writer, "FileVersion", document.DocumentFileVersion);
                Attribute(writer, "Units", document.Units == UnitsOfMeasurement.Inches ? "Inches" : "Millimeters");
                Attribute(writer, "ModelID", document.ModelID);
                Attribute(writer, "AmbientColor", BswxFormat.Colour(document.AmbientColor));
                Attribute(writer, "GridColor", BswxFormat.Colour(document.GridColor));
                Attribute(writer, "DisplayGrid", document.DisplayGrid);
                foreach (StruWalkerModel model in document.Models)
                    WriteModel(writer, model);
                writer.WriteStartElement("AdditionalData");
                foreach (KeyValuePair<string, string> value in additionalData == null ? new Dictionary<string, string>() : additionalData.Values)
                {
                    writer.WriteStartElement("Value");
                    Attribute(writer, "Name", value.Key);
                    writer.WriteString(value.Value);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }

        private static void WriteModel(XmlWriter writer, StruWalkerModel model)
        {
            Dictionary<AttributeDefinition, int> definitions = IndexOf(model.AttributeDefinitions);
            Dictionary<Entity, int> entities = IndexOf(model.Entities);
            Dictionary<Assembly, int> assemblies = IndexOf(model.Assemblies);

            writer.WriteStartElement("Model");
            Attribute(writer, "Source", model.Source);
            Attribute(writer, "Name", model.Name);
            Attribute(writer, "Identifier", model.Identifier);
            Attribute(writer, "WeldStandard", model.WeldStandard == Weld.WeldStandard.AISC ? "AISC" : "Tekla");
            Attribute(writer, "Transform", BswxFormat.Matrix(model.ModelTransform));

            StartList(writer, "AttributeDefinitions", definitions.Count);
            foreach (KeyValuePair<AttributeDefinition, int> definition in definitions)
            {
                writer.WriteStartElement("AttributeDefinition");
                Attribute(writer, "Index", definition.Value);
                Attribute(writer, "Key", definition.Key.Key);
                Attribute(writer, "Name", definition.Key.Name);
                Attribute(writer, "Type", BswxFormat.TypeName(definition.Key.DataType));
                Attribute(writer, "User", definition.Key.IsUserAttribute);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            StartList(writer, "Entities", entities.Count);
            foreach (KeyValuePair<Entity, int> entity in entities)
                WriteEntity(writer, entity.Key, entity.Value, definitions, entities, assemblies);
            writer.WriteEndElement();

            StartList(writer, "Assemblies", assemblies.Count);
            foreach (KeyValuePair<Assembly, int> assembly in assemblies)
            {
                writer.WriteStartElement("Assembly");
                Attribute(writer, "Index", assembly.Value);
                Attribute(writer, "InstanceID", assembly.Key.InstanceID);
                Reference(writer, "ParentAssembly", assembly.Key.ParentAssembly, assemblies);
                WriteAttributes(writer, assembly.Key.Attributes, definitions);
                writer.WriteElementString("Entities", Indices(assembly.Key.Entities, entities));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            if (model.Grid != null)
                WriteGrid(writer, model.Grid);

            StartList(writer, "Profiles", model.Profiles.Count);
            foreach (Profile profile in model.Profiles)
            {
                writer.WriteStartElement("Profile");
                Attribute(writer, "Name", profile.Name);
                WriteProperties(writer, profile);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            StartList(writer, "DrawingFiles", model.DrawingsContainer.Files.Count);
            foreach (DrawingFile file in model.DrawingsContainer.Files)
            {
                writer.WriteStartElement("DrawingFile");
                Attribute(writer, "Type", file.Type);
                Attribute(writer, "Path", file.FullPath);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            StartList(writer, "CamFiles", model.CamFileContainer.Files.Count);
            foreach (Tuple<string, string> file in model.CamFileContainer.Files)
            {
                writer.WriteStartElement("CamFile");
                Attribute(writer, "Directory", file.Item1);
                Attribute(writer, "FileName", file.Item2);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            StartList(writer, "GanttCharts", model.GanttCharts.Count);
            foreach (GanttChartDocument chart in model.GanttCharts.Values)
                WriteGanttChart(writer, chart, entities);
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        private static void WriteEntity(XmlWriter writer, Entity entity, int index, Dictionary<AttributeDefinition, int> definitions,
            Dictionary<Entity, int> entities, Dictionary<Assembly, int> assemblies)
        {
            var weld = entity as Weld;
            writer.WriteStartElement("Entity");
            Attribute(writer, "Index", index);
            Attribute(writer, "Kind", weld != null ? "Weld" : "Entity");
            Attribute(writer, "InstanceID", entity.InstanceID);
            Attribute(writer, "Color", BswxFormat.Colour(entity.DisplayColor));
            Attribute(writer, "Transform", BswxFormat.Matrix(entity.EntityTransform));
            Reference(writer, "Assembly", entity.ParentAssembly, assemblies);
            Reference(writer, "ParentEntity", entity.ParentEntity, entities);
            WriteAttributes(writer, entity.Attributes, definitions);
            if (entity.Body != null)
            {
                writer.WriteStartElement("Body");
                WriteAttributes(writer, entity.Body.AttributeValues.Values, definitions);
                if (entity.Body.SourceSolid != null)
                    WriteSolid(writer, entity.Body.SourceSolid);
                writer.WriteEndElement();
            }
            if (weld != null)
                WriteWeld(writer, weld, entities);
            writer.WriteEndElement();
        }

        private static void WriteAttributes(XmlWriter writer, Dictionary<AttributeDefinition, object> values, Dictionary<AttributeDefinition, int> definitions)
        {
            foreach (KeyValuePair<AttributeDefinition, object> value in values.OrderBy(v => definitions[v.Key]))
            {
                writer.WriteStartElement("Attribute");
                Attribute(writer, "Def", definitions[value.Key]);
                Attribute(writer, "Key", value.Key.Key);
                Attribute(writer, "Type", value.Value == null ? "null" : BswxFormat.TypeName(value.Value.GetType()));
                writer.WriteString(BswxFormat.Value(value.Value));
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Solid: the counts, the vertex positions in index order, then per lump, shell and face the
        /// face plane and its loops as vertex indices, then the drilled holes.
        /// </summary>
        private static void WriteSolid(XmlWriter writer, ISolid solid)
        {
            var compressed = solid as CompressedBrepSolid ?? new CompressedBrepSolid((BrepSolid)solid);
            List<List<CompressedFace>> shells = compressed.Lumps.SelectMany(l => l).ToList();
            List<CompressedFace> faces = shells.SelectMany(s => s).ToList();
            writer.WriteStartElement("Solid");
            Attribute(writer, "Form", solid is CompressedBrepSolid ? "Compressed" : "Brep");
            Attribute(writer, "Lumps", compressed.Lumps.Count);
            Attribute(writer, "Shells", shells.Count);
            Attribute(writer, "Faces", faces.Count);
            Attribute(writer, "Loops", faces.Sum(f => f.Loops.Count));
            Attribute(writer, "Vertices", compressed.Positions.Count);
            Attribute(writer, "Holes", compressed.Holes.Count);
            writer.WriteStartElement("Vertices");
            foreach (Vector3 position in compressed.Positions)
                writer.WriteElementString("Vertex", BswxFormat.Point(position));
            writer.WriteEndElement();
            foreach (List<List<CompressedFace>> lump in compressed.Lumps)
            {
                writer.WriteStartElement("Lump");
                foreach (List<CompressedFace> shell in lump)
                {
                    writer.WriteStartElement("Shell");
                    foreach (CompressedFace face in shell)
                    {
                        writer.WriteStartElement("Face");
                        Attribute(writer, "Normal", BswxFormat.Point(face.Normal));
                        Attribute(writer, "Distance", BswxFormat.Number(face.Distance));
                        foreach (int[] loop in face.Loops)
                            writer.WriteElementString("Loop", string.Join(" ", loop));
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            foreach (DrilledHole hole in compressed.Holes)
            {
                writer.WriteStartElement("Hole");
                Attribute(writer, "ThroughSolid", hole.ThroughSolid);
                WriteHoleEnd(writer, "Start", hole.Start);
                WriteHoleEnd(writer, "End", hole.End);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        private static void WriteHoleEnd(XmlWriter writer, string name, Drill.Hole hole)
        {
            if (hole == null)
                return;
            writer.WriteStartElement(name);
            Attribute(writer, "Shape", hole.Shape);
            Attribute(writer, "Position", BswxFormat.Point(hole.Position));
            Attribute(writer, "Axis", BswxFormat.Point(hole.Axis));
            Attribute(writer, "Radius", BswxFormat.Number(hole.Radius));
            Attribute(writer, "SlotVector", BswxFormat.Point(hole.SlotVector));
            writer.WriteEndElement();
        }

        /// <summary>
        /// The weld's input: its parts, welding system, marking data, sub-weld polygons and host data.
        /// </summary>
        private static void WriteWeld(XmlWriter writer, Weld weld, Dictionary<Entity, int> entities)
        {
            writer.WriteStartElement("Weld");
            Reference(writer, "ParentPart", weld.ParentPart, entities);
            Reference(writer, "OtherPart", weld.OtherPart, entities);
            Attribute(writer, "ClosedPolygon", weld.ClosedPolygon);
            Attribute(writer, "History", string.Join(",", weld.History));
            if (weld.WeldingSystem != null)
            {
                writer.WriteStartElement("WeldingSystem");
                Attribute(writer, "Origin", BswxFormat.Point(weld.WeldingSystem.Origin));
                Attribute(writer, "AxisX", BswxFormat.Point(weld.WeldingSystem.AxisX));
                Attribute(writer, "AxisY", BswxFormat.Point(weld.WeldingSystem.AxisY));
                Attribute(writer, "AxisZ", BswxFormat.Point(weld.WeldingSystem.AxisZ));
                writer.WriteEndElement();
            }
            writer.WriteStartElement("InputData");
            WriteProperties(writer, weld.InputData);
            writer.WriteStartElement("Above");
            WriteProperties(writer, weld.InputData.Above);
            writer.WriteEndElement();
            writer.WriteStartElement("Below");
            WriteProperties(writer, weld.InputData.Below);
            writer.WriteEndElement();
            writer.WriteEndElement();
            WritePolygons(writer, "Top", weld.TopSubWelds, weld.TopMajorLegOrientations);
            WritePolygons(writer, "Bottom", weld.BottomSubWelds, weld.BottomMajorLegOrientations);
            Weld.SupplementalWeldDataTekla supplemental = weld.SupplementalData;
            if (supplemental != null)
            {
                writer.WriteStartElement("SupplementalData");
                Attribute(writer, "WeldType", supplemental.WeldType);
                Attribute(writer, "ConnectAssemblies", supplemental.ConnectAssemblies);
                Attribute(writer, "Placement", supplemental.Placement);
                Attribute(writer, "Preparation", supplemental.Preparation);
                Attribute(writer, "SolidIsBody", supplemental.TeklaSolid != null);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        private static void WritePolygons(XmlWriter writer, string side, List<Vector3[]> polygons, List<WeldLegOrientation?[]> orientations)
        {
            for (int i = 0; i < polygons.Count; i++)
            {
                writer.WriteStartElement("SubWeld");
                Attribute(writer, "Side", side);
                if (orientations != null && i < orientations.Count && orientations[i] != null)
                    Attribute(writer, "LegOrientations", string.Join(",", orientations[i].Select(o => o.HasValue ? o.Value.ToString() : string.Empty)));
                writer.WriteString(string.Join("; ", polygons[i].Select(BswxFormat.Point)));
                writer.WriteEndElement();
            }
        }

        private static void WriteGrid(XmlWriter writer, Grid grid)
        {
            List<GridLine> lines = grid.Lines ?? new List<GridLine>();
            writer.WriteStartElement("Grid");
            Attribute(writer, "Lines", lines.Count);
            Attribute(writer, "Levels", grid.GridLevels.Count);
            foreach (GridLine line in lines)
            {
                writer.WriteStartElement("GridLine");
                Attribute(writer, "Label", line.Label);
                Attribute(writer, "Start", BswxFormat.Point(line.Start));
                Attribute(writer, "End", BswxFormat.Point(line.End));
                writer.WriteEndElement();
            }
            foreach (KeyValuePair<string, double> level in grid.GridLevels)
            {
                writer.WriteStartElement("GridLevel");
                Attribute(writer, "Label", level.Key);
                Attribute(writer, "Z", BswxFormat.Number(level.Value));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// GanttChart: the tagging definition, the working/non-working days with their times, the
        /// entities of each task, and the chart's DataSet as XML.
        /// </summary>
        private static void WriteGanttChart(XmlWriter writer, GanttChartDocument chart, Dictionary<Entity, int> entities)
        {
            writer.WriteStartElement("GanttChart");
            Attribute(writer, "Key", chart.AttributeDefinition.Key);
            Attribute(writer, "Name", chart.AttributeDefinition.Name);
            foreach (KeyValuePair<string, Pair<bool, List<DateTime>>> day in chart.NonWorkingDays)
            {
                writer.WriteStartElement("Day");
                Attribute(writer, "Name", day.Key);
                Attribute(writer, "Flag", day.Value.First);
                writer.WriteString(string.Join("; ", (day.Value.Second ?? new List<DateTime>()).Select(t => BswxFormat.Value(t))));
                writer.WriteEndElement();
            }
            foreach (KeyValuePair<object, List<Entity>> task in chart.ObjectIdMap)
            {
                writer.WriteStartElement("Task");
                Attribute(writer, "ID", task.Key);
                Attribute(writer, "Entities", Indices(task.Value, entities));
                writer.WriteEndElement();
            }
            XElement.Parse(chart.DataSet.GetXml()).WriteTo(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// One XML attribute per public readable property of simple type (numbers, text, enums,
        /// Length), in declaration order.
        /// </summary>
        private static void WriteProperties(XmlWriter writer, object value)
        {
            foreach (PropertyInfo property in value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                Type type = property.PropertyType;
                if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(Length))
                    Attribute(writer, property.Name, BswxFormat.Value(property.GetValue(value, null)));
            }
        }

        private static void StartList(XmlWriter writer, string name, int count)
        {
            writer.WriteStartElement(name);
            Attribute(writer, "Count", count);
        }

        private static void Reference<T>(XmlWriter writer, string name, T target, Dictionary<T, int> indices)
        {
            int index;
            if (target != null && indices.TryGetValue(target, out index))
                Attribute(writer, name, index);
        }

        private static string Indices<T>(IEnumerable<T> items, Dictionary<T, int> indices)
        {
            return string.Join(" ", items.Where(indices.ContainsKey).Select(i => indices[i]));
        }

        private static Dictionary<T, int> IndexOf<T>(IEnumerable<T> items)
        {
            var indices = new Dictionary<T, int>();
            foreach (T item in items)
                indices.Add(item, indices.Count);
            return indices;
        }

        /// <summary>
        /// Writes an XML attribute, leaving out null values.
        /// </summary>
        private static void Attribute(XmlWriter writer, string name, object value)
        {
            if (value != null)
                writer.WriteAttributeString(name, value is bool ? ((bool)value ? "true" : "false") : Convert.ToString(value, Invariant));
        }
    }
}
